/*
 * Survival level: elapsed time counts up each frame and is shown against the limit; reaching the
 * limit wins, and losing the protected ship loses.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleLevel4 : BattleLevel
{

    public float m_TimeCountMax=120;
    private float m_TimeCount;
    public Ship ProtectShip;
    public Text m_TimeCountL;
    private void Awake()
    {
    }
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        m_TimeCount += Time.deltaTime;
        // E.g. 3.456 s elapsed with the default limit of 120 shows "3.46/120秒".
        m_TimeCountL.text = m_TimeCount.ToString("F2")+"/"+ m_TimeCountMax+"秒";
        if(m_TimeCount>= m_TimeCountMax)
        {
            OnSucceed();
        }

    }

    protected override void CheckComplete()
    {
        base.CheckComplete();
        if (ProtectShip == null)
        {
            OnLose();
            return;
        }
    }

    public override void OnSucceed()
    {
        base.OnSucceed();


    }

}
