/*
 * Runs one battle scene. Start places the player's chosen ship, hooks OnShipDestroy onto it and
 * onto every Ship found under TargetObj, and seeds the stones with the mine field. Each frame
 * Update calls CheckComplete and drives the low-hull warning. Destroyed hostile ships add to the
 * m_GetItems loot and the prize money, and a destroyed player ship may lose weapons into
 * m_LoseItems. OnSucceed or OnLose then shows the closing panel and disables the component, which
 * stops further Update calls. Subclasses override CheckComplete and the outcome methods.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


/// <summary>
/// 关卡
/// </summary>
public class Level : MonoBehaviour
{
    public Image WarningTex;
    public AudioSource WarningSound;
    public Control m_Control;
    public GameObject BornPoint;
    public GameObject TargetObj;
    public LevelShutPanel ShutPanel;
    public Button SucceedB;
    public Button LoseB;
    public Text MoneyL;
    public FightPanel FightPanel;
    public AudioSource m_StartSound;
    public AudioSource m_WarningSound;
    public AudioListener BackupListener;

    public bool m_IsInLevel = true;

    private Ship m_ProtectedTarget;
    private List<Ship> m_EnemyShips = new List<Ship>();
    protected MineFiled m_MineFiled;
    protected List<Item> m_GetItems = new List<Item>();
    private List<Item> m_LoseItems = new List<Item>();
    private int m_SpoilsOfWarMoney = 0;


    /// <summary>
    /// Runs when the component is constructed; subclasses such as No23 may assign a different mine
    /// field in their own constructors, which run afterwards.
    /// </summary>
    public Level()
    {
        m_MineFiled = new MineFiled_23();
    }


    protected virtual void Start()
    {

        if (!m_IsInLevel)
        {
            return;
        }

        if (m_WarningSound)
        {
            m_WarningSound.Play();
        }

        if (m_StartSound)
        {
            m_StartSound.Play();
        }

        // A ship already bound to the Control is kept. Otherwise the player's selected ship, or
        // the first one, is moved to BornPoint.
        Ship ship = null;
        if (null == m_Control.ControlShp)
        {
            ship = Player.Instance.placeSelectShip(BornPoint.transform.position, BornPoint.transform.rotation);
            m_Control.ControlShp = ship;
        }
        else
        {
            ship = m_Control.ControlShp;
        }

        FightPanel.Ship = ship;

        m_ProtectedTarget = ship;
       
        // 初始化阵营
        Commander.Instance.InitShip(ship);

        // The enemy list is rebuilt from the TargetObj hierarchy each time Start runs.
        m_EnemyShips.Clear();
        checkEnemyShips(TargetObj);
        // The player ship shares the same handler, and OnShipDestroy tells the two apart by
        // influence.
        m_Control.ControlShp.OnShipDestory.AddListener(OnShipDestroy);

        // Only entries of m_NoShps that are Stones receive the mine field.
        foreach (Ship os in ShipManager.Instance.m_NoShps)
        {
            Stone stone = os as Stone;
            if (stone)
            {
                stone.InitContent(m_MineFiled);
            }
        }
    }


    // Update is called once per frame
    protected virtual void Update()
    {
        if (!m_IsInLevel)
        {
            return;
        }


        // Runs before the null check below, because a missing player ship is exactly what
        // CheckComplete turns into a loss.
        CheckComplete();

        if (m_Control.ControlShp == null)
        {
            return;
        }

        // The warning starts below the threshold of max hull / 2.2. Example: with max 220 the
        // threshold is 100, so at 25 points alpha = 1 - 25/100 = 0.75 and the volume is 0.15.
        if (m_Control.ControlShp.m_ShipStruct.StructurePoint < m_Control.ControlShp.m_ShipStruct.StructurePointMax / 2.2)
        {
            float alpha = 1.0f - m_Control.ControlShp.m_ShipStruct.StructurePoint / (m_Control.ControlShp.m_ShipStruct.StructurePointMax / 2.2f);
            Color color = WarningTex.color;
            color.a = alpha;

            if (!WarningSound.isPlaying)
            {
                WarningSound.Play();
            }

            WarningTex.color = color;
            WarningSound.volume = alpha * 0.2f;
        }
        else
        {
            if (WarningSound.isPlaying)
            {
                WarningSound.Stop();
            }

        }
    }

    protected virtual void CheckComplete() 
    {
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
    }


    public virtual void OnSucceed()
    {
        ShutPanel.Succeed(m_GetItems);
        // Disabling the component stops Update, so CheckComplete does not fire the outcome again
        // on later frames.
        this.enabled = false;
        if (SucceedB)
        {
            SucceedB.gameObject.SetActive(true);
        }
        

        if (this.FightPanel)
        {
            this.FightPanel.gameObject.SetActive(false);
        }
        

        MoneyL.text = m_SpoilsOfWarMoney.ToString();
        Player.Instance.Money += m_SpoilsOfWarMoney;
        
        // Each looted entry adds one unit of its type to the inventory; Level itself does not
        // save, which the exam subclasses do after calling it.
        for (int i = 0; i < m_GetItems.Count; i++)
        {
            Player.Instance.addItem(m_GetItems[i].m_Type);
        }
    }
    
    protected virtual void OnLose()
    {
        ShutPanel.Lose(m_LoseItems);
        this.enabled = false;
        if (LoseB)
        {
            LoseB.gameObject.SetActive(true);
        }
        

        if (this.FightPanel)
        {
            this.FightPanel.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Walks the whole hierarchy depth first, registering every Ship it finds and subscribing to
    /// its destruction event; a null root does nothing.
    /// </summary>
    private void checkEnemyShips(GameObject obj)
    {
        if (null == obj)
        {
            return;
        }

        Ship ship = obj.GetComponent<Ship>();
        if (ship != null)
        {
            m_EnemyShips.Add(ship);
            ship.OnShipDestory.AddListener(OnShipDestroy);
        }

        for (int i = 0; i < obj.transform.childCount; i++)
        {
            checkEnemyShips(obj.transform.GetChild(i).gameObject);
        }
    }

    private void OnShipDestroy(Ship ship)
    {
        // Hostile ships give loot. Each equipped weapon drops on its own roll against m_DropRate,
        // and a single separate roll below 0.01 (1%) adds an engine material matching the ship's
        // licence level A to D. Any other level adds no engine.
        if(InfluenceMG.@get().isHostile("Player", ship.m_ShipStruct.m_Influence))
        {
            float engineDropRoll = Random.Range(0.0f, 1.0f);

            for (int i = 0; i < ship.m_WeaponSlots.Count; i++)
            {
                Weapon weapon = ship.m_WeaponSlots[i].m_Weapon;
                if (weapon != null)
                {
                    if (Random.Range(0.0f, 1.0f) < weapon.m_DropRate)
                    {
                        m_GetItems.Add(weapon);
                    }
                }
            }

            if(engineDropRoll < 0.01)
            {
                switch (ship.m_ShipStruct.m_LicenseLevel)
                {
                    case Driver.DriveLevel.LEVEL_A:
                        m_GetItems.Add(ItemFactory.Instance.createItem(Item.ItemsType.MATERIAL_PROP_ENGINEA.ToString()));
                        break;
                    case Driver.DriveLevel.LEVEL_B:
                        m_GetItems.Add(ItemFactory.Instance.createItem(Item.ItemsType.MATERIAL_PROP_ENGINEB.ToString()));
                        break;
                    case Driver.DriveLevel.LEVEL_C:
                        m_GetItems.Add(ItemFactory.Instance.createItem(Item.ItemsType.MATERIAL_PROP_ENGINEC.ToString()));
                        break;
                    case Driver.DriveLevel.LEVEL_D:
                        m_GetItems.Add(ItemFactory.Instance.createItem(Item.ItemsType.MATERIAL_PROP_ENGINED.ToString()));
                        break;
                }
                
            }

            // Int Random.Range excludes the upper bound: a price of 1000 gives 10 to 99. For
            // prices below 100 both bounds become 0, and the reward is 0.
            m_SpoilsOfWarMoney += Random.Range((int)(ship.m_ShipStruct.m_Price * 0.01f), (int)(ship.m_ShipStruct.m_Price * 0.1f));
        }
        else
        {
            // Only a destroyed ship of the "Player" influence loses gear, each weapon at 30% of
            // its drop rate. Example: a drop rate of 0.5 gives a 0.15 chance of being unequipped
            // and listed as lost.
            if (ship.m_ShipStruct.StructurePoint <= 0 && ship.m_ShipStruct.m_Influence == "Player")
            {
                for (int i = 0; i < ship.m_WeaponSlots.Count; i++)
                {
                    if (ship.m_WeaponSlots[i].m_Weapon != null)
                    {
                        if (Random.Range(0.0f, 1.0f) < ship.m_WeaponSlots[i].m_Weapon.m_DropRate * 0.3)
                        {
                            m_LoseItems.Add(ship.m_WeaponSlots[i].m_Weapon);
                            ship.m_WeaponSlots[i].switchWeapon(null,true);
                        }
                    }
                }
                
                Player.Instance.save();
                BackupListener.enabled = true;
            }
        }
    }
}
