/*
 * Holds the persistent player profile as one process-wide instance: ships, selected ship index,
 * items, money, licence progress, shop purchases and settings. save writes everything as one JSON
 * object to the file under Application.persistentDataPath, and load reads it back. When no file
 * exists, load instead creates a starter ship from a prefab. OnSceneLoaded loads and
 * OnUnSceneLoaded clears. Setting SelectShip to a valid index raises onSwitchCurrentShip. Levels
 * and exams read and write the fields directly and call save after outcomes.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// user player.
/// </summary>
public class Player
{
    public class CurrentShipSwitched : UnityEvent<Ship> { }
    /// <summary>
    /// Created during static initialisation; the private constructor prevents other instances.
    /// </summary>
    public static Player Instance = new Player();

    public bool m_DevelopmentMode = false;

    public const int EXAMINATION_NUMBER = 3;    // Examination number
    public string m_Name = "无名船长";
    public List<Ship> m_Ships = new List<Ship>();

    public bool m_EasyOperation = false;
    public Driver.DriveLevel m_DriveLevel = Driver.DriveLevel.LEVEL_NULL;
    /// <summary>
    /// Rows are licence levels 0 to 4 and columns are exams. The exam classes write 0 (not passed),
    /// 1 (passed) or 2 (big pass) into column 1 for shooting and column 2 for real fights.
    /// </summary>
    public int[,] DriveLicenseState = new int[5, EXAMINATION_NUMBER];  // the drive license state
    public int m_BattleLevel = 1;

    public int m_ShopUpdateDate = 0;        // 更新商品日期

    public CurrentShipSwitched onSwitchCurrentShip = new CurrentShipSwitched();

    /// <summary>
    /// Gets or sets the money.
    /// </summary>
    /// <value>The money.</value>
    public int Money { get => m_Money; set => m_Money = value; }
    private int m_Money = 80;

    private int m_SelectShip = -1;
    /// <summary>
    /// Gets or sets the select ship.
    /// if value less than 0 or number of shops less than the value,
    /// the value will be change to -1
    /// </summary>
    /// <value>The select ship.</value>
    public int SelectShip
    {
        get => m_SelectShip;
        set
        {
            // An out-of-range value resets to -1 without raising the event. A valid value raises
            // it every time, even if the index has not changed.
            if (m_Ships.Count <= value || value < 0)
            {
                m_SelectShip = -1;
                return;
            }

            m_SelectShip = value;
            onSwitchCurrentShip.Invoke(m_Ships[m_SelectShip]);
        }
    }

    private Dictionary<Item.ItemsType, Item> m_Items = new Dictionary<Item.ItemsType, Item>();

    public Dictionary<Item.ItemsType, Item> Items{get => m_Items;set =>m_Items = value; }

    public List<int> m_WeaponShopBuyIndices = new List<int>();    // 武器商店商品是否被购买（存储为序号）
    public List<int> m_ShipShopBuyIndices = new List<int>();      // 船坞商店商品是否被购买（存储为序号）

    private bool m_OpenAudio = true;
    public bool OpenAudio {
        get => m_OpenAudio;
        set {
            m_OpenAudio = value;
            // Pauses or resumes all audio globally, and is also applied when a profile is loaded.
            AudioListener.pause = !m_OpenAudio;
        }
    }

    public float m_UIScale = -1;

    private string ConfigPath = "./Player";

    private Player()
    {
        // The constructor replaces the relative default path with the per-user persistent data
        // folder.
        ConfigPath = Application.persistentDataPath + "/Player";
    }

    public Ship GetCurrentShip()
    {
        if (m_SelectShip < 0 || m_SelectShip >= m_Ships.Count)
        {
            return null;
        }

        return m_Ships[m_SelectShip];
    }
    /// <summary>
    /// place the selected ship at position
    /// if SelectShip less than 0, place the first one
    /// </summary>
    /// <param name="position"></param>
    /// <param name="rotation"></param>
    /// <returns></returns>
    public Ship placeSelectShip(Vector3 position, Quaternion rotation)
    {
        if(m_Ships.Count <= 0)
        {
            return null;
        }

        // Every owned ship is hidden first, so only the returned one stays active in the scene.
        for (int i = 0; i < m_Ships.Count; i++)
        {
            m_Ships[i].gameObject.SetActive(false);
        }
        
        Ship ship = null;
        if (m_Ships.Count > SelectShip && SelectShip >= 0)
        {
            ship = m_Ships[SelectShip];
        }
        else if(m_Ships.Count > 0)
        {
            // Writes the field directly rather than the property, so falling back to the first
            // ship does not raise onSwitchCurrentShip.
            m_SelectShip = 0;
            ship = m_Ships[0];
        }
        else
        {
            return null;
        }

        ship.gameObject.SetActive(true);
        ship.gameObject.transform.position = position;
        ship.gameObject.transform.rotation = rotation;

        return ship;
    }

    /// <summary>
    /// add item
    /// if the item array had the item kind, the item->m_Number will be addition with given number
    /// if the item array don't have given item kind, it will be add.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="number">Number.</param>
    public void addItem(Item.ItemsType type,int number = 1)
    {
        // An existing entry only has its count raised. A new type is built through ItemFactory,
        // and if the factory returns null nothing is stored.
        if (m_Items.ContainsKey(type))
        {
            m_Items[type].m_Number += number;
        }
        else
        {
            Item item = ItemFactory.Instance.createItem(Item.getItemEnumString(type));
            if (item != null)
            {
                item.m_Number = number;
                m_Items.Add(type, item);
            }

        }
    }

    public void addShip( Ship ship )
    {
        m_Ships.Add(ship);
    }

    public void RemoveShip( Ship ship)
    {
        Ship selectShip = null;

        // The selected ship object is captured before removal, because removing an earlier entry
        // shifts the indices. Example: with [A,B,C] and C selected, removing A moves C to index 1.
        if (m_SelectShip >= 0)
        {
            selectShip = m_Ships[m_SelectShip];
        }

        m_Ships.Remove(ship);
    
        // Removing the selected ship itself, or having no selection, clears the selection to -1.
        if(selectShip && selectShip != ship)
        {
            for (int i = 0; i < m_Ships.Count; i++)
            {
                if (m_Ships[i] == selectShip)
                {
                    SelectShip = i;
                }
            }
        }
        else
        {
            SelectShip = -1;
        }
        
    }

    /// <summary>
    /// Gets the number of ships.
    /// </summary>
    /// <returns>The number ships.</returns>
    public int GetNumShips()
    {
        return  m_Ships.Count;
    }

    /// <summary>
    /// Gets the ship.
    /// </summary>
    /// <returns>The ship.</returns>
    /// <param name="i">this index.</param>
    public Ship GetShip( int i )
    {
        return m_Ships[i];
    }

    /// <summary>
    /// remove item
    /// if number greater than the item->m_Number will be remove the item from array 
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="number">Number.</param>
    public void removeItem(Item.ItemsType type,int number = 1)
    {
        if (m_Items.ContainsKey(type))
        {
            // Removing at least the held count deletes the entry: holding 3 and removing 5 drops
            // it, while removing 2 leaves 1. A type that is not held is ignored.
            if (m_Items[type].m_Number <= number)
            {
                m_Items.Remove(type);
            }
            else
            {
                m_Items[type].m_Number -= number;
            }
        }
    }
    

    /// <summary>
    /// save player state to file
    /// </summary>
    public void save()
    {
        JsonData json = new JsonData();
        
        // Key spellings must match those read in load(JsonData), or the value is silently skipped
        // on the next load.
        json["DelvelopmentMode"] = m_DevelopmentMode;
        json["DriveLevel"] = (int)m_DriveLevel;
        json["BattleLevel"] = m_BattleLevel;
        json["EasyOperation"] = m_EasyOperation;
        json["UIScale"] = m_UIScale;
        json["OpenAudio"] = OpenAudio;

        // Stored as an object whose keys are "DriveLevel0" to "DriveLevel4", each mapping to an
        // array of EXAMINATION_NUMBER ints.
        json["DriveLicenseState"] = new JsonData();
        json["DriveLicenseState"].SetJsonType(JsonType.Object);
        for (int i = 0; i < 5; i++)
        {
            JsonData drivelevel = new JsonData();
            drivelevel.SetJsonType(JsonType.Array);
            for (int j = 0; j < EXAMINATION_NUMBER; j++)
            {
                drivelevel.Add(DriveLicenseState[i,j]);
            }

            json["DriveLicenseState"][("DriveLevel" + i)] = drivelevel;
        }
        
        json["SelectShip"] = SelectShip;
        json["Money"] = m_Money;

        json["Ships"] = new JsonData();
        json["Ships"].SetJsonType(JsonType.Array);
        for (int i = 0; i < m_Ships.Count; i++)
        {
            JsonData shipJson = m_Ships[i].save();
            json["Ships"].Add(shipJson);
        }

        json["Items"] = new JsonData();
        json["Items"].SetJsonType(JsonType.Object);
        foreach (var item in m_Items)
        {
            // Items are keyed by their enum name and only their count is stored. load rebuilds
            // each one through ItemFactory from that name.
            string key = Item.getItemEnumString(item.Key);
            json["Items"][key] = item.Value.m_Number;
        }

        json["Shop"] = new JsonData();
        json["Shop"].SetJsonType(JsonType.Object);
        json["Shop"]["UpdateDate"] = m_ShopUpdateDate;

        json["Shop"]["Weapon"] = new JsonData();
        json["Shop"]["Weapon"].SetJsonType(JsonType.Array);
        for (int i = 0; i < m_WeaponShopBuyIndices.Count; i++)
        {
            json["Shop"]["Weapon"].Add(m_WeaponShopBuyIndices[i]);
        }

        json["Shop"]["Ship"] = new JsonData();
        json["Shop"]["Ship"].SetJsonType(JsonType.Array);
        for (int i = 0; i < m_ShipShopBuyIndices.Count; i++)
        {
            json["Shop"]["Ship"].Add(m_ShipShopBuyIndices[i]);
        }

        string jsonString = json.ToJson();
        
        // FileMode.Create truncates any existing file, so each save fully replaces the previous
        // profile.
        using (FileStream fstra = new FileStream(ConfigPath, FileMode.Create, System.IO.FileAccess.Write))
        {
            byte[] by = System.Text.Encoding.UTF8.GetBytes(jsonString);
            fstra.Write(by, 0, by.Length);
            fstra.Close();
        }
    }
    
    /// <summary>
    /// load player state from file
    /// </summary>
    public void load()
    {
        if (!File.Exists(ConfigPath))
        {
            // A first run with no profile gets only the starter ship and defaults; nothing is
            // written until save is called.
            GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Perfabs/Ships/Common/First"));
            Ship ship = go.GetComponent<Ship>();
            m_Ships.Add(ship);
            return;
        }

        string jsonString = "";

        using (FileStream fstrb = new FileStream(ConfigPath, FileMode.Open, System.IO.FileAccess.Read))
        {
            var fileInfo = new System.IO.FileInfo(ConfigPath);
            byte[] data = new byte[fileInfo.Length];

            fstrb.Read(data, 0, (int)fileInfo.Length);
            fstrb.Close();
            jsonString = System.Text.Encoding.Default.GetString(data);
        }

        // An empty file leaves the current state untouched.
        if (jsonString.Length == 0)
        {
            return;
        }

        JsonData json = JsonMapper.ToObject(jsonString);

        load(json);

    }

    /// <summary>
    /// load player state from jsonDate
    /// </summary>
    /// <param name="json"></param>
    public void load(JsonData json)
    {
        // Ships and items are cleared, but scalar fields whose keys are missing keep their current
        // values instead of being reset.
        clear();
        var dictionary = json.ValueAsObject();

        if (dictionary.ContainsKey("DelvelopmentMode"))
        {
            m_DevelopmentMode = dictionary["DelvelopmentMode"].ValueAsBoolean();
        }

        if (dictionary.ContainsKey("Money"))
        {
            m_Money = json["Money"].ValueAsInt();
        }

        if (dictionary.ContainsKey("DriveLevel"))
        {
            m_DriveLevel = (Driver.DriveLevel)dictionary["DriveLevel"].ValueAsInt();
        }

        if(dictionary.ContainsKey("BattleLevel"))
        {
            m_BattleLevel = dictionary["BattleLevel"].ValueAsInt();
        }

        if(dictionary.ContainsKey("EasyOperation"))
        {
            m_EasyOperation = dictionary["EasyOperation"].ValueAsBoolean();
        }

        if (dictionary.ContainsKey("UIScale"))
        {
            m_UIScale = (float)dictionary["UIScale"].ValueAsDouble();
        }

        if (dictionary.ContainsKey("OpenAudio"))
        {
            OpenAudio = dictionary["OpenAudio"].ValueAsBoolean();
        }

        if (dictionary.ContainsKey("DriveLicenseState"))
        {
            var stateDictionary = dictionary["DriveLicenseState"].ValueAsObject();
            for (int i = 0; i < DriveLicenseState.Length; i++)
            {
                if (stateDictionary.ContainsKey("DriveLevel" + i))
                {
                    var states = stateDictionary["DriveLevel" + i].ValueAsArray();
                    // A shorter stored array leaves the remaining columns unchanged, and extra
                    // entries are ignored.
                    for (int j = 0; j < EXAMINATION_NUMBER && j < states.Count; j++)
                    {
                        DriveLicenseState[i, j] = states[j].ValueAsInt();
                    }

                }
            }
        }

        if (dictionary.ContainsKey("Ships"))
        {
            for (int i = 0; i < json["Ships"].Count; i++)
            {
                Ship shp = Ship.loadByJson(json["Ships"][i]);
                if (shp)
                {
                    // Loaded ships start hidden; placeSelectShip activates one when a level
                    // starts.
                    shp.gameObject.SetActive(false);
                    m_Ships.Add(shp);
                }
            }
        }

        // Has to come after the ships are loaded, because the setter checks the index against
        // m_Ships.Count and would otherwise reset it to -1.
        if (dictionary.ContainsKey("SelectShip"))
        {
            SelectShip = json["SelectShip"].ValueAsInt();
        }

        if (dictionary.ContainsKey("Items"))
        {
            foreach (KeyValuePair<string, JsonData> item in json["Items"].ValueAsObject())
            {
                string str_item = item.Key;
                int number = item.Value.ValueAsInt();
                Item it = ItemFactory.Instance.createItem(str_item);
                if (it != null)
                {
                    it.m_Number = number;
                    // Keys are converted back from item names to enum types; a name the factory
                    // cannot build is logged and skipped.
                    m_Items.Add(ItemFactory.Instance.GetItemType(str_item), it);
                }
                else
                {
                    Debug.LogWarning("not found item :" + str_item);
                }
            }
        }

        if (dictionary.ContainsKey("Shop"))
        {
            var ShopDictionary = dictionary["Shop"].ValueAsObject();

            if (ShopDictionary.ContainsKey("UpdateDate"))
            {
                m_ShopUpdateDate = ShopDictionary["UpdateDate"].ValueAsInt();
            }
            
            if(ShopDictionary.ContainsKey("Weapon"))
            {
                // The purchase lists are replaced only when their key is present. Player.Instance
                // is this same object.
                Player.Instance.m_WeaponShopBuyIndices.Clear();
                var array = ShopDictionary["Weapon"].ValueAsArray();
                for (int i = 0; i < array.Count; i++)
                {
                    Player.Instance.m_WeaponShopBuyIndices.Add(array[i].ValueAsInt());
                }
            }

            if (ShopDictionary.ContainsKey("Ship"))
            {
                Player.Instance.m_ShipShopBuyIndices.Clear();
                var array = ShopDictionary["Ship"].ValueAsArray();
                for (int i = 0; i < array.Count; i++)
                {
                    Player.Instance.m_ShipShopBuyIndices.Add(array[i].ValueAsInt());
                }
            }
        }
    }

    /// <summary>
    /// Clear this instance.
    /// </summary>
    public void clear()
    {
        m_Ships.Clear();
        m_Items.Clear();
    }

    public void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        m_Loaded = true;
        load();
    }

    public void OnUnSceneLoaded(Scene scene)
    {
        m_Loaded = false;
        clear();
        // The handler unsubscribes itself, so it runs once per registration.
        SceneManager.sceneUnloaded -= OnUnSceneLoaded;
    }

    bool m_Loaded = false;
}
