/*
 * Start copies the cooling multiplier into ShotVelocityMultiply, and Update only fires the ship's
 * weapon slots automatically.
 */
using UnityEngine;
using LitJson;

public class OutPost : Ship
{
    public float m_ShotCoolingMutiple = 1; //射击冷却速率
    public bool m_AutoFire;//布雷装置

    protected void Start()
    {
        base.Start();
        ShotVelocityMultiply = m_ShotCoolingMutiple;
    }

    /// <summary>
    /// This override does not call base.Update, so only the auto-fire loop below runs each frame.
    /// </summary>
    protected override void Update()
    {
        if (m_AutoFire)
        {
            //布雷装置发弹逻辑
            foreach (WeaponSlot ws in m_WeaponSlots)
            {
                // Each slot fires in the same frame it becomes ready.
                if (ws.m_FireReady)
                {
                    ws.fire();
                }
            }
        }
    }
}
