/*
 * Base timed exam: controls stay off until OnStart, after which each frame shows and advances the
 * elapsed time; success or loss clears m_Start, disables controls and stops the tick sound.
 */
using UnityEngine;
using UnityEngine.UI;
//一般考核用的类(寿命30秒)成功分段考核 失败 倒计时考核
public class Examination : Level
{
   
    public float m_TimeMax = 30;//总共分配考核的时间
    public AudioSource m_StopSound;
    public AudioSource m_SucceedSound;
    public AudioSource m_BigSucceedSound;
    public AudioSource m_Tick;//滴答声
    public Text m_TimeCountL;
    public float m_TimeBigSucceedMax;//设置过关的时长，小于此值通过大考试
    protected float m_TimeCount;
    public bool m_Start;
    public Driver.DriveLevel m_DriveLevel;
    protected override void Start()
    {
        base.Start();
        // Both the control component and the Android on-screen panel are disabled, so nothing can
        // be steered before OnStart.
        m_Control.enabled = false;
        m_Control.m_AndroidControlePanel.SetActive(false);
    }
    protected override void Update()
    {
        base.Update();
        if (!m_Start)
        {
            return;
        }
        
        // The label shows the time before this frame's delta is added, e.g. 12.345 shows as
        // "12.35/30".
        m_TimeCountL.text = System.Convert.ToDouble(m_TimeCount).ToString("0.00")+ "/" + m_TimeMax;
        m_TimeCount += Time.deltaTime;
    }
    public virtual void OnStart()
    {
        m_Start = true;
        m_Control.enabled = true;
        m_StartSound.Stop();
        m_Tick.Play();
        m_Control.m_AndroidControlePanel.SetActive(true);
    }
    //设置完成状态给关卡,这个方法子类会重写

    public override void OnSucceed()
    {
        base.OnSucceed();
        m_Start = false;
        m_Control.enabled = false;
        m_Tick.Stop();


    }
    protected override void OnLose()
    {
        base.OnLose();
        // Clearing m_Start freezes the timer, because Update returns before touching it.
        m_Start = false;
        m_Control.enabled = false;
        m_WarningSound.Play();
        m_StopSound.Play();
        m_Tick.Stop();
    }
}
