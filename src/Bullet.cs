/*
 * Flies a projectile straight along FlyDirection each frame and handles its hits. A piercing
 * bullet deals damage on contact but skips the base hit handling.
 */
using UnityEngine;

public class Bullet : FlyItem
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
        // Once the base update has marked it dead, the bullet stops turning and moving.
        if (Death)
            return;
        transform.rotation = Quaternion.FromToRotation(Vector3.up, FlyDirection);//转向的目标方向

        Vector3 fDeltaV = FlyDirection * (FlyVelocity * Time.deltaTime);
        // Life is spent as distance travelled, so it drops by world units each frame.
        Life -= fDeltaV.magnitude;
        transform.position += fDeltaV;
    }
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (!m_Pierce)
        {
            base.OnTriggerEnter2D(collision);
            return;
        }
            
        // With no firing ship every collider takes damage; otherwise only colliders for which
        // UtilsGame.IsOfShips returns true for that ship.
        if (m_Ship == null || UtilsGame.IsOfShips(m_Ship.GetComponent<Ship>(), collision.gameObject))
        {
            BoomEffect();
            CalcDamage(collision, m_Ship, this.Damage, WeaponType);
        }
    }


    public bool m_Pierce;
}
