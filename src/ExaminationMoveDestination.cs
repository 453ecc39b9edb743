/*
 * Finish trigger for a movement exam: while it runs, any collider succeeds it when no check object
 * is set, otherwise only the check object does.
 */
using UnityEngine;
using UnityEngine.UI;

class ExaminationMoveDestination : MonoBehaviour
{
    public ExaminationMove m_Boss;
    public GameObject m_CheckObj;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only a running exam finishes; a lost one stays lost.
        if (!m_Boss.m_Start)
        {
            return;
        }
        if (m_CheckObj == null)
        {
            m_Boss.OnSucceed();
            return;
        }
        if (m_CheckObj == collision.gameObject)
        {
            m_Boss.OnSucceed();
            return;
        }
    }
}
