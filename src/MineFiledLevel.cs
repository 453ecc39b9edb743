/*
 * Mining level in which stones pushed into a trigger region are tracked as recycled. The region's
 * enter and exit callbacks add stones to m_RecycleStones or remove them, with a message and a
 * sound. On success, level-1 stones of a material kind become loot items, and larger stones go
 * into the player's ship list before the base success routine pays out.
 */
using System.Collections.Generic;
using UnityEngine;

public class MineFiledLevel : Level
{
    public CollsionCallback m_RecycleRegion;
    public AudioSource m_RecycleSound;
    public AudioSource m_UnrecycleSound;

    private List<Stone> m_RecycleStones = new List<Stone>();

    protected void Awake()
    {
        // Wired in Awake so the callbacks are in place before any trigger message arrives.
        m_RecycleRegion.OnTrigger2DEnterCallback = OnRecycleRegionEnter;
        m_RecycleRegion.OnTrigger2DExitCallback = OnRecycleRegionLeave;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    public virtual void OnStart()
    {

    }

    public override void OnSucceed()
    {
        // The stones must be turned into loot before base.OnSucceed runs, because the base method
        // iterates m_GetItems into the inventory.
        for (int i = 0; i < m_RecycleStones.Count; i++)
        {
            if (m_RecycleStones[i].m_StoneLevel == Stone.StoneLevel.LEVLE_1)
            {
                if (ItemFactory.Instance.IsMaterial(ItemFactory.Instance.GetItemType(m_RecycleStones[i].m_Kind)))
                {
                    m_GetItems.Add(ItemFactory.Instance.createItem(m_RecycleStones[i].m_Kind.ToString()));
                }
            }
            else if (m_RecycleStones[i].m_StoneLevel > Stone.StoneLevel.LEVLE_1)
            {
                // A larger stone is added as a ship object in its own right; a level-1 stone whose
                // kind is not a material is dropped without reward.
                Player.Instance.addShip(m_RecycleStones[i]);
            }
        }

        base.OnSucceed();

        MessageShow.Instance.Messaage("大型石头都放在船坞了，你可以在商店出售这些大型石头。", new Vector4(0, 1, 0, 1));
    }

    protected override void OnLose()
    {
        base.OnLose();
    }

    private void OnRecycleRegionEnter(Collider2D collider )
    {
        var stone = collider.gameObject.GetComponent<Stone>();
        if (!stone)
        {
            return;
        }
        m_RecycleStones.Add(stone);
        MessageShow.Instance.Messaage("回收矿石:\"" + stone.m_ShipStruct.m_Name + "\"", new Vector4(0, 1, 0, 1));
        if(m_RecycleSound)
        {
            m_RecycleSound.Play();
        }
    }

    private void OnRecycleRegionLeave(Collider2D collider)
    {
        var stone = collider.gameObject.GetComponent<Stone>();
        if (!stone)
        {
            return;
        }
        // List.Remove deletes only the first matching entry, and a stone that is not listed is
        // ignored.
        m_RecycleStones.Remove(stone);
        MessageShow.Instance.Messaage("移除矿石:\"" + stone.m_ShipStruct.m_Name + "\"", new Vector4(1, 0.3f, 0.5f, 1));

        if (m_UnrecycleSound)
        {
            m_UnrecycleSound.Play();
        }
    }

    /// <summary>
    /// Ends the level as a success, so leaving the field counts as a pass and pays for whatever is
    /// in the region at that moment.
    /// </summary>
    public void OnClose()
    {
        OnSucceed();
    }
}
