/*
 * Holds the player's name, a random ID, five personality slots and a table of stock counts, all
 * stored as JSON under Unity's persistent data path. Only the first Instance access runs the
 * constructor. It picks a random ID and then loads the saved file, which overwrites any fields it
 * contains. After that it subscribes to sceneUnloaded, so every scene unload writes the file
 * again. InitShip applies each filled slot to a ship in slot order. save writes empty slots as
 * Character.ReturnNullJson(), and load treats entries with no members as empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using JsonMapper = LitJson.JsonMapper;
using JsonData = LitJson.JsonData;
using JsonType = LitJson.JsonType;
using Ether.DualityShip;

class Commander
{
    static Commander m_Instance;

    public string m_Name = "Human";
    public Character[] m_Characters = new Character[5];
    public Dictionary<string, int> m_Stocks = new Dictionary<string, int>();

    public static Commander Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new Commander();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Replaced in the constructor before any load or save.
    /// </summary>
    string ConfigPath = "./Commander.sav";
    public int m_ID;

    Commander()
    {
        ConfigPath = Application.persistentDataPath + "/Commander.sav";
        // The integer Range excludes 999999, so IDs run from 100000 to 999998. A saved ID replaces
        // this value.
        m_ID = Random.Range(100000, 999999);
        Init();
    }

    void Init()
    {
        load();
        SceneManager.sceneUnloaded += OnSceneUnloaded;
    }

    public void InitShip(Ship ship)
    {
        foreach (var item in m_Characters)
        {
            if (item != null)
            {
                item.InitShip(ship);
            }
        }
    }

    public void Miao() { }

    /// <summary>
    /// A missing key returns 0 and is not added to the table.
    /// </summary>
    public int GetStockNumber(string key)
    {
        if (m_Stocks.ContainsKey(key))
        {
            return m_Stocks[key];
        }
        return 0;
    }
    /// <summary>
    /// Creates the key at 0 before adding, so the first AddStockNumber("x", 3) leaves 3. There is
    /// no lower bound, so a negative number can drop the count below zero. The return value is
    /// always 0.
    /// </summary>
    public int AddStockNumber(string key, int number)
    {
        if (!m_Stocks.ContainsKey(key))
        {
            m_Stocks.Add(key, 0);
        }
        m_Stocks[key] += number;
        return 0;
    }

    public void save()
    {

        JsonData rootJson = new JsonData();
        rootJson["ID"] = m_ID;
        rootJson["Name"] = m_Name;

        JsonData CharacterJson = new JsonData();
        rootJson["Character"] = CharacterJson;
        // Every slot is written, including null ones, so array positions match slot indexes on
        // load.
        CharacterJson.SetJsonType(JsonType.Array);

        foreach (var item in m_Characters)
        {
            if (item == null)
                CharacterJson.Add(Character.ReturnNullJson());
            else
                CharacterJson.Add(item.Save());
        }

        JsonData StocksJson = new JsonData();
        rootJson["Stocks"] = StocksJson;
        // With no stocks, an empty object is still written.
        StocksJson.SetJsonType(JsonType.Object);


        foreach (var item in m_Stocks)
        {
            StocksJson[item.Key] = item.Value;
        }
        string jsontxt = rootJson.ToJson();
        // FileMode.Create replaces any earlier save.
        using (FileStream fs = new FileStream(ConfigPath, FileMode.Create, FileAccess.Write))
        {
            byte[] buf = System.Text.Encoding.UTF8.GetBytes(jsontxt);
            fs.Write(buf, 0, buf.Length);
            fs.Close();
        }
    }
    public void load()
    {
        // With no file, the constructor defaults stay in place.
        if (!File.Exists(ConfigPath))
            return;
        string jsontxt;
        using (FileStream fs = new FileStream(ConfigPath, FileMode.Open, FileAccess.Read))
        {
            FileInfo fileInf = new FileInfo(ConfigPath);
            byte[] bytes = new byte[fileInf.Length];
            fs.Read(bytes, 0, (int)fileInf.Length);
            fs.Close();
            jsontxt = Encoding.UTF8.GetString(bytes);
        }
        // An empty file also keeps the defaults.
        if (jsontxt.Length == 0)
            return;

        JsonData json = JsonMapper.ToObject(jsontxt);
        load(json);
    }

    public void load(JsonData json)
    {
        var dict = json.ValueAsObject();
        if (dict.ContainsKey("ID"))
        {
            m_ID = dict["ID"].ValueAsInt();
        }
        if (dict.ContainsKey("Name"))
        {
            m_Name = dict["Name"].ValueAsString();
        }
        if (dict.ContainsKey("Character"))
        {
            var list = dict["Character"].ValueAsArray();
            // Extra entries past five are ignored, and with fewer entries the later slots keep
            // their current values.
            for (int i = 0; i < list.Count && i < m_Characters.Length; i++)
            {
                if (list[i].Count == 0)
                    m_Characters[i] = null;
                else
                    m_Characters[i] = Character.LoadS(list[i]);
            }
        }
        if (dict.ContainsKey("Stocks"))
        {
            var d = dict["Stocks"].ValueAsObject();
            foreach (var item in d)
            {
                // Add throws if a key already exists, so calling load again while stocks are
                // present fails partway.
                m_Stocks.Add(item.Key, item.Value.ValueAsInt());
            }
        }
    }
    private void OnSceneUnloaded(Scene scene)
    {
        save();
    }
}
