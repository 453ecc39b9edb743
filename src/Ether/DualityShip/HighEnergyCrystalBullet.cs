/*
 * A crystal projectile whose stats all derive from Energy. It spins every frame and moves only
 * once m_IsEmit is set. On a hit it damages the ship, plays its effect once, hides its sprite,
 * then after 0.5 s is recycled to BulletPool or destroyed and fires OnBoomCallback.
 */
using UnityEngine;
namespace Ether.DualityShip
{
    public class HighEnergyCrystalBullet : MissileFunction
    {
        public float Energy
        {
            get { return m_Energy; }
            // For example, Energy 400 gives HP 4, Damage 100, Life 4, scale 0.4 and a spin of 200
            // degrees per second.
            set {
                m_Energy = value;
                m_HP = m_Energy / 100;
                this.Damage = m_Energy / 4;
                this.Life = m_Energy / 100;
                float c = m_Energy / 1000;
                this.transform.localScale = new Vector3(c, c, c);
                m_RotationSpeed = m_Energy / 2.0f;
            }
        }

        bool m_Boom = false;
        float m_BoomTimeCount = 0.0f;
        float m_RotationSpeed = 10.0f;
        float m_Energy;
        public bool m_IsEmit;
        public HighEnergyCrystalBullet()
        {

        }

        public override void Start()
        {
            base.Start();

        }

        // Update is called once per frame
        public override void Update()
        {
            // Before emission the base flight update is skipped, so the crystal stays where it is
            // and only spins.
            if (m_IsEmit)
            {
                base.Update();
            }
            
            this.transform.rotation *= Quaternion.AngleAxis(m_RotationSpeed * Time.deltaTime, new Vector3(0, 0, 1));
            if (m_Boom)
            {
                m_BoomTimeCount += Time.deltaTime;
                if (m_BoomTimeCount > 0.5f)
                {
                    m_BoomTimeCount = 0;
                    m_Boom = false;
                    // Disabling the component stops Update before the object is pooled.
                    this.enabled = false;
                    // If the pool does not take the object, it is destroyed instead.
                    if (!BulletPool.Instance.Recycle(this.gameObject))
                    {
                        GameObject.Destroy(this.gameObject);
                    }
                    if (OnBoomCallback != null)
                    {
                        OnBoomCallback();
                    }
                }
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
        protected override void BoomEffect()
        {
            base.BoomEffect();
        }
        protected override void OnTriggerEnter2D(Collider2D collision)
        {
            if (!UtilsGame.IsOfShips(m_Ship.GetComponent<Ship>(), collision.gameObject))
            {
                return;
            }
            // Damage is applied on every qualifying contact, including contacts during the boom
            // delay.
            CalcDamage(collision, m_Ship, this.Damage, this.WeaponType);

            // The effect, sprite hiding and 1.3x growth happen only on the first hit.
            if (!m_Boom)
            {
                BoomEffect();
                this.GetComponent<SpriteRenderer>().enabled = false;
                this.transform.localScale *= 1.3f;
            }
            m_Boom = true;
        }
        protected override void OnBoom()
        {
            BoomEffect();
            if (!BulletPool.Instance.Recycle(this.gameObject))
            {
                GameObject.Destroy(this.gameObject);
            }
            if (OnBoomCallback != null)
            {
                OnBoomCallback();
            }
        }
    }
}
