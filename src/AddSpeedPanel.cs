using UnityEngine;

public class AddSpeedPanel : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
    
    }

    public float m_SpeedScale =2;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Ship ship = UtilsGame.FindShip(collision.gameObject);
        if (ship)
        {
            // Each time a ship enters, it gets a push along its facing equal to VelocityMax times
            // m_SpeedScale. With the default scale of 2 and VelocityMax 5, the push is 10.
            ship.AddForce(ship.transform.up, ship.m_ShipStruct.VelocityMax* m_SpeedScale);
        }
    }
}
