// The start: a console program that plays the engine's part. It registers the prefab of the ship a
// new player gets, builds the first scene as its scene file would, loads it and prints each message.
// Then it reads the names of Main's button handlers from standard input, clicks each and runs
// frames, until the game quits or the input ends.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const float FRAME_TIME = 1.0f / 60;
    public const string FIRST_SCENE = "Main";

    public static int Main()
    {
        Prefabs.RegisterFirst();
        EngineHost.RegisterScene(FIRST_SCENE, Scenes.BuildMain);
        MessageShow.Instance.OnMessageCallback = Console.WriteLine;
        SceneManager.LoadScene(FIRST_SCENE);
        RunFrames(1);

        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            if (!Scenes.m_Buttons.ContainsKey(line))
            {
                Console.WriteLine("no button: " + line);
                continue;
            }
            Scenes.m_Buttons[line].onClick.Invoke();
            RunFrames(30);
        }
        return EngineHost.QuitRequested ? EngineHost.QuitCode : 0;
    }

    public static void RunFrames(int count)
    {
        for (int i = 0; i < count && !EngineHost.QuitRequested; i++)
        {
            EngineHost.RunFrame(FRAME_TIME);
        }
    }
}

/// <summary>
/// The first scene as its scene file holds it: a Canvas tagged Canvas, a SystemManager, and Main
/// with its SceneSwiter, its controls object and a button per handler.
/// </summary>
public static class Scenes
{
    public static Dictionary<string, Button> m_Buttons = new Dictionary<string, Button>();

    public static void BuildMain()
    {
        m_Buttons.Clear();
        GameObject canvas = new GameObject("Canvas");
        canvas.tag = "Canvas";
        canvas.AddComponent<Canvas>();

        new GameObject("SystemManager").AddComponent<SystemManager>();

        GameObject mainObject = new GameObject("Main");
        mainObject.SetActive(false);
        Main main = mainObject.AddComponent<Main>();
        main.m_Swticher = mainObject.AddComponent<SceneSwiter>();
        main.m_AndroidControle = new GameObject("AndroidControle");
        main.m_AndroidControle.transform.SetParent(canvas.transform);
        main.m_AndroidControle.SetActive(false);
        main.m_RandomFightB = AddButton(canvas, "OnRandomFightClicked", main.OnRandomFightClicked);
        AddButton(canvas, "OpenControle", main.OpenControle);
        AddButton(canvas, "CloseControle", main.CloseControle);
        AddButton(canvas, "OnQuitClicked", main.OnQuitClicked);
        mainObject.SetActive(true);
    }

    private static GameObject AddButton(GameObject canvas, string name, UnityEngine.Events.UnityAction handler)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(canvas.transform);
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(handler);
        m_Buttons[name] = button;
        return go;
    }
}

/// <summary>
/// Prefabs built in code the way the engine asset holds them.
/// </summary>
public static class Prefabs
{
    public const string FIRST = "Perfabs/Ships/Common/First";

    /// <summary>
    /// The First ship: a light machine gun forward, two extra guns and four engines that its skill
    /// opens, and two wings.
    /// </summary>
    public static GameObject RegisterFirst()
    {
        GameObject go = new GameObject("First");
        go.SetActive(false);
        go.layer = LayerMask.NameToLayer("Ship");
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>();
        go.AddComponent<SpriteRenderer>();
        First first = go.AddComponent<First>();
        first.m_ShipStruct.m_Name = "First";
        first.m_ShipStruct.Description = "新手的第一艘船。";
        first.m_ShipStruct.m_Price = 1000;
        first.m_ShipStruct.m_Influence = InfluenceMG.INFLUENCE_PLAYER;
        first.m_WeaponSlots.Add(AddSlot(go, "WeaponSlot", true));
        first.m_AdditionalWeaponSlotLeft = AddSlot(go, "WeaponSlotLeft", false).gameObject;
        first.m_AdditionalWeaponSlotRight = AddSlot(go, "WeaponSlotRight", false).gameObject;
        first.m_WeaponSlots.Add(first.m_AdditionalWeaponSlotLeft.GetComponent<WeaponSlot>());
        first.m_WeaponSlots.Add(first.m_AdditionalWeaponSlotRight.GetComponent<WeaponSlot>());
        first.AdditionalEngine1 = AddChild(go, "Engine1", false);
        first.AdditionalEngine2 = AddChild(go, "Engine2", false);
        first.AdditionalEngine3 = AddChild(go, "Engine3", false);
        first.AdditionalEngine4 = AddChild(go, "Engine4", false);
        first.WingLeft = AddChild(go, "WingLeft", true);
        first.WingRight = AddChild(go, "WingRight", true);
        EngineHost.RegisterPrefab(FIRST, go);
        return go;
    }

    public static WeaponSlot AddSlot(GameObject ship, string name, bool fireLicense)
    {
        WeaponSlot slot = AddChild(ship, name, true).AddComponent<WeaponSlot>();
        slot.m_DefaultWeapon = Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN;
        slot.m_FireLicense = fireLicense;
        return slot;
    }

    public static GameObject AddChild(GameObject parent, string name, bool active)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }
}
