/*
 * Shooting exam for one licence level. Destroying the target passes, while losing the player ship
 * or letting the timer exceed m_TimeMax fails. A pass writes column 1 of Player.DriveLicenseState:
 * 2 if finished before m_TimeBigSucceedMax, otherwise 1 unless a value is already set. It then
 * saves.
 */
using UnityEngine;
using UnityEngine.UI;


public class ExaminationShot : Examination
{
    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public override void OnSucceed()
    {
        base.OnSucceed();

        // 通过
        if (m_TimeCount < m_TimeBigSucceedMax)
        {
            m_BigSucceedSound.Play();
            Player.Instance.DriveLicenseState[(int)m_DriveLevel, 1] = 2;
        }
        else
        {
            m_SucceedSound.Play();

            if (Player.Instance.DriveLicenseState[(int)m_DriveLevel,1] == 0)
            {
                Player.Instance.DriveLicenseState[(int)m_DriveLevel, 1] = 1;
            }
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
        if(m_TimeCount > m_TimeMax)
        {
            m_TimeCountL.color = new Vector4(1, 0f, 0f, 1);
            m_Start = false;
            OnLose();
        }
    }
}
