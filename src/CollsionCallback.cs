/*
 * Relays Unity's 2D physics messages for the object it sits on into three assignable callback
 * fields: trigger enter, trigger exit and collision enter. Each handler checks its field for null
 * first, so a message with no listener is dropped. MineFiledLevel fills the two trigger fields in
 * its Awake.
 */
using UnityEngine;
using UnityEngine.Events;


public class CollsionCallback : MonoBehaviour
{
    public CallbackCollision2D OnCollision2DEnterCallback;
    public CallbackCollider2D OnTrigger2DEnterCallback;
    public CallbackCollider2D OnTrigger2DExitCallback;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    //进入触发器执行
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(OnTrigger2DEnterCallback != null)
        {
            OnTrigger2DEnterCallback(collision);
        }
    }

    //离开触发器执行
    void OnTriggerExit2D(Collider2D collision)
    {
        if (OnTrigger2DExitCallback != null)
        {
            OnTrigger2DExitCallback(collision);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (OnCollision2DEnterCallback != null)
        {
            OnCollision2DEnterCallback(collision);
        }
    }
}
