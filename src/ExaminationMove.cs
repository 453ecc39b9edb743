/*
 * Obstacle-course exam: field colliders report hits through OnCollision, and each completion check
 * fails the exam on overtime, a lost protected object or too many hits. Success comes from the
 * destination trigger and is graded against the time and collision thresholds, then written to the
 * player's license record and saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExaminationMove : Examination
{
    public GameObject m_ExaminationPlace;//考核场地
    
    public GameObject m_Destination;//终点

    public GameObject m_ProtectedObject;//受保护对象，如果被撞了就会操作失败

    public Text m_CollisionCountL;//显示碰撞字样

    public int m_CollisionCountMax = 3;//保护体容忍的碰撞次数

    public int m_CollisionCountBigSucceedMax;//碰撞次数小于此值则是大成功

    int m_CollisionCount;//当前小飞机碰撞的次数
    protected override void Start()
    {
        base.Start();
        m_CollisionCountL.text = m_CollisionCount + "/" + m_CollisionCountMax;

    }

    protected override void Update()
    {
        base.Update();
     
    }



    //检测时间是否超出范围
    protected override void CheckComplete()
    {
        base.CheckComplete();
        if (!m_Start)
        {
            return;
        }
        // With the default limit of 3, the third collision already fails the exam because the test
        // is >=.
        if(m_TimeCount>m_TimeMax||
            m_ProtectedObject== null||
            m_CollisionCount>= m_CollisionCountMax)
        {
            OnLose();
        }

    }


  
    protected override void OnLose()
    {
        m_CollisionCountL.color = new Vector4(1,0,0,1);
        m_Start = false;
        base.OnLose();
    }

    public void OnCollision()
    {
        m_CollisionCount++;
        m_CollisionCountL.text = m_CollisionCount + "/" + m_CollisionCountMax;
        m_WarningSound.Stop();
        m_WarningSound.Play();
    }
    public override void OnSucceed()
    {

        base.OnSucceed();
        //判定为大成功
        if (m_TimeCount< m_TimeBigSucceedMax&&m_CollisionCount<= m_CollisionCountBigSucceedMax)
        {
            m_BigSucceedSound.Play();
            Player.Instance.DriveLicenseState[(int)m_DriveLevel,0] = 2;
        }
        else
        {
            //判定为普通成功
            m_SucceedSound.Play();
            // An ordinary pass only turns 0 into 1, so an earlier value of 2 is never lowered.
            if (Player.Instance.DriveLicenseState[(int)m_DriveLevel, 0] == 0)
            {
                Player.Instance.DriveLicenseState[(int)m_DriveLevel, 0] = 1;
            }
            
        }
        Player.Instance.save();
        //记录数据
    }
}
