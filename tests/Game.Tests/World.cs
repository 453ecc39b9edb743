// Shared setup of the tests. The engine stand-in and the game keep static state, so the tests run
// one at a time, each on an empty scene, an empty save folder and new game singletons. Scenes and
// prefabs are built in code, as the start builds them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class World
{
    public const float FRAME = 1.0f / 60;
    public const string TEST_SCENE = "Test";
    public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    public static List<string> Messages = new List<string>();

    [ModuleInitializer]
    internal static void SetSaveFolder()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
    }

    /// <summary>
    /// Empties the scene and the save folder and makes the player, commander and managers anew.
    /// </summary>
    public static void Reset()
    {
        // Unloading runs SystemManager.OnDestroy, which unhooks the current player.
        SceneManager.LoadScene("Empty");
        SceneManager.sceneUnloaded -= Player.Instance.OnUnSceneLoaded;
        object commander = GetStatic(typeof(Commander), "m_Instance");
        if (commander != null)
        {
            SceneManager.sceneUnloaded -= (UnityAction<Scene>)Delegate.CreateDelegate(typeof(UnityAction<Scene>), commander, "OnSceneUnloaded");
        }
        Directory.CreateDirectory(SaveFolder);
        foreach (string file in Directory.GetFiles(SaveFolder))
        {
            File.Delete(file);
        }
        SetStatic(typeof(Player), "Instance", Activator.CreateInstance(typeof(Player), true));
        SetStatic(typeof(Commander), "m_Instance", null);
        SetStatic(typeof(ShipManager), "Instance", Activator.CreateInstance(typeof(ShipManager), true));
        SetStatic(typeof(MessageShow), "Instance", new MessageShow());
        SetStatic(typeof(BulletPool), "m_Instance", null);
        SetStatic(typeof(SoundsPool), "m_Instance", null);
        SetStatic(typeof(FlyItemManager), "m_Instance", null);
        Messages = new List<string>();
        MessageShow.Instance.OnMessageCallback = Messages.Add;
        Time.timeScale = 1;
        EngineHost.QuitRequested = false;
        Prefabs.RegisterFirst();
    }

    /// <summary>
    /// Loads a scene holding a Canvas tagged Canvas and a SystemManager, then what build adds, and
    /// runs its first frame. Loading it makes the player load its save (or get the First ship).
    /// </summary>
    public static void Load(Action build = null)
    {
        EngineHost.RegisterScene(TEST_SCENE, () =>
        {
            GameObject canvas = new GameObject("Canvas");
            canvas.tag = "Canvas";
            canvas.AddComponent<Canvas>();
            new GameObject("SystemManager").AddComponent<SystemManager>();
            build?.Invoke();
        });
        SceneManager.LoadScene(TEST_SCENE);
        Frames(1);
    }

    public static void Frames(int count, float deltaTime = FRAME)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.RunFrame(deltaTime);
        }
    }

    /// <summary>
    /// An object built as a scene file holds it: inactive while its fields are set, then woken.
    /// </summary>
    public static T Add<T>(string name, Action<T> setup = null, GameObject parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        T component = go.AddComponent<T>();
        setup?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    /// <summary>
    /// A ship in the scene of the given kind and side, with one slot per weapon (group 1).
    /// </summary>
    public static T Ship<T>(string influence, Vector3 position, params Item.ItemsType[] weapons) where T : Ship
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.layer = LayerMask.NameToLayer("Ship");
        go.transform.position = position;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>();
        T ship = go.AddComponent<T>();
        ship.m_ShipStruct.m_Name = typeof(T).Name;
        ship.m_ShipStruct.m_Influence = influence;
        foreach (Item.ItemsType weapon in weapons)
        {
            WeaponSlot slot = Prefabs.AddSlot(go, "WeaponSlot", true);
            slot.m_DefaultWeapon = weapon;
            ship.m_WeaponSlots.Add(slot);
        }
        go.SetActive(true);
        return ship;
    }

    /// <summary>
    /// Registers a projectile prefab: a FlyItem of type T with a collider.
    /// </summary>
    public static GameObject RegisterFlyItem<T>(string path) where T : FlyItem
    {
        GameObject go = new GameObject(path);
        go.SetActive(false);
        go.AddComponent<CircleCollider2D>().isTrigger = true;
        go.AddComponent<T>();
        EngineHost.RegisterPrefab(path, go);
        return go;
    }

    /// <summary>
    /// Registers a sound prefab: an AudioSource with a clip of the given length.
    /// </summary>
    public static GameObject RegisterSound(string path, float seconds = 0.5f)
    {
        GameObject go = new GameObject(path);
        go.SetActive(false);
        go.AddComponent<AudioSource>().clip = AudioClip.Create(path, (int)(seconds * 1000), 1, 1000, false);
        EngineHost.RegisterPrefab(path, go);
        return go;
    }

    public static void Hit(Component item, Component target)
    {
        item.gameObject.SendMessage("OnTriggerEnter2D", target.GetComponent<Collider2D>());
    }

    public static object GetStatic(Type type, string name)
    {
        FieldInfo field = type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        return field.GetValue(null);
    }

    public static void SetStatic(Type type, string name, object value)
    {
        FieldInfo field = type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        field.SetValue(null, value);
    }

    public static T GetField<T>(object target, string name)
    {
        FieldInfo field = null;
        for (Type type = target.GetType(); field == null && type != null; type = type.BaseType)
        {
            field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        return (T)field.GetValue(target);
    }
}
