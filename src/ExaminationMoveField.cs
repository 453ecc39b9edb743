/*
 * Forwards collisions with the exam field to the exam, then ignores further hits for 1.5 seconds
 * so one scrape counts once.
 */
using UnityEngine;
using UnityEngine.UI;
class ExaminationMoveField : MonoBehaviour
{
    public ExaminationMove m_Boss;
    float m_CollisionIntervalMax = 1.5f;//连续碰撞等待的时间
    bool m_IsEnabled = true;//当前状态是否可以
    float m_CollisionIntervalCount;//真正执行等待
    private void Update()
    {
        if (!m_IsEnabled)
        {
            m_CollisionIntervalCount += Time.deltaTime;
            if(m_CollisionIntervalCount> m_CollisionIntervalMax)
            {
                m_IsEnabled = true;
                m_CollisionIntervalCount = 0;
            }
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (m_IsEnabled)
        {
            m_Boss.OnCollision();
        }
        // Hits during the wait neither count nor restart it; the wait is measured from the first
        // hit.
        m_IsEnabled = false;
    }
}
