/*
 * Runs the mining screen. MineFiled holds each ore type's chance per dig in percent; Dig rolls
 * them one by one and returns the first item created, and MineFiled_23 replaces the default table
 * with its own. The panel registers field 23 in Awake and selects it, which fills the labels and
 * shows the entrance-fee button. While digging is on, Update calls Dig about once a second. Any
 * hit is added to the player's items with a sound and a save, and the elapsed-seconds label
 * advances.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class MineFiled_23 : MineFiled
{
    public MineFiled_23()
    {
        ProductionList.Clear();
        ProductionList.Add(Item.ItemsType.MATERIAL_ORE_FE, 3);
        ProductionList.Add(Item.ItemsType.MATERIAL_ORE_AG, 0.3f);
        ProductionList.Add(Item.ItemsType.MATERIAL_ORE_AU, 0.1f);
        ProductionList.Add(Item.ItemsType.MATERIAL_ORE_PD, 0.01f);
        ProductionList.Add(Item.ItemsType.MATERIAL_ORE_RED_GEM, 0.006f);
        Name = "23号矿区";
        Description = "23号矿区距离地球0.2AU，是一片含有大量金属的小行星带，这里的矿石大部分都是铁，所以很多受军方委托的第三方企业常常光顾这个地方。少量的贵金属元素也引来了一些铤而走险的非法采矿队。";
        m_SceneName = "No23";
    }
}

public class MineFiled
{
    public string m_SceneName;
    public float AllDensity = 1;   // 矿物密集程度
    /// <summary>
    /// Values are percent chances per dig, not weights: 3 means a 3% chance, and 0.01 means one in
    /// ten thousand.
    /// </summary>
    public Dictionary<Item.ItemsType, float> ProductionList = new Dictionary<Item.ItemsType, float>();
    public string Name = "NONE";
    public string Description = "NONE";
    public int m_EntranceTicketPrice = 500;
    public MineFiled()
    {
        ProductionList.Clear();
        ProductionList.Add(Item.ItemsType.MATERIAL_ORE_FE, 0.2f);
        ProductionList.Add(Item.ItemsType.MATERIAL_ORE_AG, 0.1f);
    }

    public Item Dig()
    {
        // Entries are tried in the dictionary's enumeration order, and the first success ends the
        // roll, so each dig yields at most one item.
        foreach (KeyValuePair<Item.ItemsType, float> v in ProductionList)
        {
            if (Random.Range(0f, 100f) < v.Value)
            {
                Item lItem = ItemFactory.Instance.createItem(v.Key.ToString());
                // If the factory returns null, the loop moves on to the next ore type.
                if (lItem != null)
                {
                    MessageShow.Instance.Messaage("挖到\"" + lItem.Name + "\"了");
                    return lItem;
                }
            }
        }
        return null;
    }
};

public class MineFiledPanel : MonoBehaviour
{
    public GameObject m_Tips;
    public Text m_TimeL;
    public Text m_NameL;
    public Text m_DescriptionL;
    public SceneSwiter m_SceneSwiter;
    public Button m_EntranceTicketB;
    public Text m_EntranceTicketT;
    private List<MineFiled> m_MineFileds = new List<MineFiled>();
    private MineFiled m_CurrentMineFiled;
    private float m_TimeCountMax = 1;
    private bool m_IsStart;
    private float m_TimeCount;
    private float m_AccumulativeTime;

    MineFiled CurrentMineFiled
    {
        get
        {
            return m_CurrentMineFiled;
        }
        set
        {
            // Null is ignored, leaving the previous field and labels in place.
            if (value == null)
            {
                return;
            }
            m_CurrentMineFiled = value;
            m_NameL.text = value.Name;
            m_DescriptionL.text = value.Description;
            m_EntranceTicketT.text = "支付入场费：$" + m_CurrentMineFiled.m_EntranceTicketPrice;
            m_EntranceTicketB.gameObject.SetActive(true);
        }
    }

    private void Awake()
    {
        m_MineFileds.Add(new MineFiled_23());
        CurrentMineFiled = m_MineFileds[0];
    }

    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {
        if (!m_IsStart)
        {
            return;
        }
        m_TimeCount += Time.deltaTime;
        if (m_TimeCount < m_TimeCountMax)
        {
            return;
        }
        // The counter is set to zero rather than reduced by the period, so each tick waits a full
        // second and leftover time is dropped.
        m_TimeCount = 0;
        Item lItem = m_CurrentMineFiled.Dig();
        if (lItem != null)
        {
            GameObject lAudio = Instantiate<GameObject>(Resources.Load<GameObject>("Perfabs/Audio/Ding"));
            if (lAudio && lAudio.GetComponent<AudioSource>())
            {
                lAudio.GetComponent<AudioSource>().Play();
                // The spawned audio object is destroyed 7 seconds later.
                Destroy(lAudio, 7);
            }

            Player.Instance.addItem(lItem.m_Type, 1);
            // Each found item is saved at once.
            Player.Instance.save();
        }
        // Counts ticks, each taken as one second, whether or not anything was found.
        m_AccumulativeTime += 1;
        m_TimeL.text = m_AccumulativeTime.ToString() + "s";
    }

    public void OnIntoMineFild()
    {
        if (!UtilsGame.CheckSelectShip())
        {
            return;
        }
        m_SceneSwiter.switchScene(CurrentMineFiled.m_SceneName);
    }

    public void OnStartDig()
    {
        // Only the counter shown to the player is reset; m_TimeCount keeps whatever it held
        // before.
        m_AccumulativeTime = 0;
        m_IsStart = true;
        m_Tips.SetActive(true);
    }

    public void OnStopDig()
    {
        m_IsStart = false;
        m_Tips.SetActive(false);
    }

    public void OnEntranceTicketClicked()
    {
        if (!UtilsGame.CheckSelectShip())
        {
            return;
        }
        // Equal money is enough: with 500 and a 500 fee, the player pays and is left with 0.
        if (Player.Instance.Money < m_CurrentMineFiled.m_EntranceTicketPrice)
        {
            MessageShow.Instance.Messaage("你钱不够~");
            return;
        }
        Player.Instance.Money -= m_CurrentMineFiled.m_EntranceTicketPrice;
        m_EntranceTicketB.gameObject.SetActive(false);
    }
}
