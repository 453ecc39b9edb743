using UnityEngine;
using UnityEngine.UI;
public class TargetTrigger : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Unity's == null is also true for destroyed objects, so the label turns red once the
        // target is gone.
        if(m_CheckTarget== null)
        {
            m_Text.color = new Vector4(1,0,0,1);
        }
    }
    public Text m_Text;
    public GameObject m_CheckTarget;
}
