/*
 * Keeps an on-screen log of every MessageShow message, plus a command box. Start registers
 * AddMessage as MessageShow's single callback, and OnDestroy clears it. Each message becomes a new
 * Text row and opens the panel, which closes after 5 seconds of visible time unless the pointer is
 * over it. Entered commands are echoed through MessageShow, so they also land in the log, and a
 * few exact strings change Player state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LogsPanel : MonoBehaviour , IPointerEnterHandler , IPointerExitHandler
{
    public InputField m_Command;
    public Text m_MessageProfab;
    public GameObject m_MessageParent;
    public GameObject m_Panel;
    private float m_ShowDuration = 5;
    private bool m_CountSwitch = true;
    private float m_ShowTimeCount;
    // Use this for initialization
    void Start () {
        // This is a plain assignment, so a later panel replaces this one as the receiver rather
        // than adding to it.
        MessageShow.Instance.OnMessageCallback = AddMessage;
    }
    private void Awake()
    {
        m_Command.onEndEdit.AddListener(OnCommandComplate);
    }

    // Update is called once per frame
    void Update () {
        if(Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            OnExpandClicked();
        }
        if (m_Panel.activeSelf)
        {
            // The pointer handlers toggle m_CountSwitch, so hovering pauses the countdown without
            // resetting it.
            if (m_CountSwitch)
            {
                m_ShowTimeCount += Time.deltaTime;
            }
            if (m_ShowTimeCount > m_ShowDuration)
            {
                m_ShowTimeCount = 0;
                m_Panel.SetActive(false);
            }
        }
    }

    public void AddMessage(string value)
    {
        Text lMessage = Instantiate<Text>(m_MessageProfab);
        lMessage.text = value;
        lMessage.transform.SetParent(m_MessageParent.transform);
        lMessage.transform.localScale = new Vector3(1,1,1);
        m_Panel.SetActive(true);
    }

    public void OnCommandComplate(string value)
    {
        m_ShowTimeCount = 0;
        MessageShow.Instance.Messaage(value);
        m_Command.text = "";
        // Matches are exact and case-sensitive; any other text is only echoed.
        if (value == "OpenDevelopmentMode")
        {
            Player.Instance.m_DevelopmentMode = true;
        }
        if(value == "AddMoney")
        {
            Player.Instance.Money = 1000000;
        }
        if(value == "ClearMoney")
        {
            Player.Instance.Money = 0;
        }
        if(value == "MaxDriveLicense")
        {
            Player.Instance.m_DriveLevel = Driver.DriveLevel.LEVEL_AP;
        }
        if(value == "MaxBattleLevel")
        {
            Player.Instance.m_BattleLevel = 10;
        }
    }

    public void OnExpandClicked()
    {
        m_Panel.SetActive(!m_Panel.activeSelf);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        m_CountSwitch = false;
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        m_CountSwitch = true;
    }

    private void OnDestroy()
    {
        MessageShow.Instance.OnMessageCallback = null;
    }
}
