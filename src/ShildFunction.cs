/*
 * Drives a shield sprite and the damage it takes. FixedUpdate fades the sprite by the linked
 * Shild's energy, or shows it fully when none is linked. Boom scales damage by type and takes it
 * from that Shild. With no Shild linked, Boom takes it from m_FixedEnargy instead, and explodes
 * and hides the object when that runs out.
 */
using UnityEngine;

public class ShildFunction : MonoBehaviour {

    public float m_FixedEnargy; //就是shield类的Shield值 当shild为空时使用
    public Shild m_Shild;
    public GameObject m_ExplosionEffectPerfab = null;
    bool m_InitColor = false;
   void Start () {
		
	}
	
	void Update () {
	
	}

    void FixedUpdate()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();

        if (null == sr)
        {
            return;
        }

        float alpha = 0.0f;

        if (m_Shild == null)
        {
            alpha = 1.0f;
        }
        else
        {
            if (!m_InitColor)
            {
                if(InfluenceMG.get().isHostile(InfluenceMG.INFLUENCE_PLAYER, m_Shild.m_Influence))
                {
                    // The color is set once, on the first FixedUpdate with a Shild, for shields
                    // hostile to the player; its alpha is replaced below.
                    sr.color = new Vector4(1.0f, 0.20392157f, 0.05882353f);
                }

                m_InitColor = true;
            }

            // Adding 0.3 keeps a drained shield faintly visible: 350 of 1000 energy gives alpha
            // 0.65, and 700 or more gives 1.
            alpha = Mathf.Clamp(m_Shild.Energy / m_Shild.m_EnergyMax + 0.3f, 0, 1f);
        }

        Color curAlpha = sr.color;
        curAlpha.a = alpha;
        sr.color = curAlpha;
    }
   

   public void Boom(float damage, Weapon.DamageType type)
    {
        // Explosive damage is halved and kinetic damage doubled, while other types pass unchanged,
        // so 100 kinetic damage removes 200.
        if (type == Weapon.DamageType.TYPE_EXPLOSION)
        {
            damage /= 2;
        }
        else if (type == Weapon.DamageType.TYPE_KINETIC)
        {
            damage *= 2;
        }

        if (m_Shild != null)
        {
            m_Shild.Energy = Mathf.Max(0, m_Shild.Energy - damage);
        }
        else
        {
            m_FixedEnargy = Mathf.Max(0, m_FixedEnargy - damage);
            if (m_FixedEnargy <= 0)
            {
                OnExplosion();
                gameObject.SetActive(false);
            }
        }
    }
   public void OnExplosion()
    {
        GameObject go = GameObject.Instantiate(m_ExplosionEffectPerfab);
        if (go)
        {
            go.transform.position = transform.position;
            go.GetComponent<ParticleSystem>().Play();
            Destroy(go, 12.0f);
        }
    }

}
