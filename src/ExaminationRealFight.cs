/*
 * Licence exam in which the player must survive a fight. The game clock stays frozen from Start
 * until OnStart runs. Destroying the target or outlasting the timer both count as a pass, which is
 * written to column 2 of Player.DriveLicenseState, may move the player's licence level and then
 * saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExaminationRealFight : Examination
{
    // Start is called before the first frame update
    protected override void Start()
    {
        // Scaled time is zeroed before the base setup, so nothing moves until OnStart sets it back
        // to 1.
        Time.timeScale = 0;
        base.Start();
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public override void OnStart()
    {
        base.OnStart();
        Time.timeScale = 1;
      
    }

    public override void OnSucceed()
    {
        base.OnSucceed();

        // 通过
        if (TargetObj == null)
        {
            // 大捷
            m_BigSucceedSound.Play();
            Player.Instance.DriveLicenseState[(int)m_DriveLevel, 2] = 2;
        }
        else
        {
            TargetObj.SetActive(false);
            m_SucceedSound.Play();
            // A normal pass only turns 0 into 1, so an earlier big pass stored as 2 is never
            // downgraded.
            if (Player.Instance.DriveLicenseState[(int)m_DriveLevel, 2] == 0)
            {
                Player.Instance.DriveLicenseState[(int)m_DriveLevel, 2] = 1;
            }

        }

        // 解锁驾照
        if (m_DriveLevel < Player.Instance.m_DriveLevel )
        {
            Player.Instance.m_DriveLevel = m_DriveLevel;
        }

        Player.Instance.save();
    }

    protected override void OnLose()
    {
        base.OnLose();
    }

    protected override void CheckComplete()
    {
        if (!m_Start)
        {
            return;
        }

        // 船只被摧毁
        if (TargetObj == null)
        {
            OnSucceed();
        }

        // 玩家被摧毁
        else if (m_Control.ControlShp == null)
        {
            OnLose();
        }


        // 时间到
        if (m_TimeCount > m_TimeMax)
        {
            m_TimeCountL.color = new Vector4(0.2f, 1, 0.2f, 1);
            m_Start = false;
            OnSucceed();
        }
    }
    
}
