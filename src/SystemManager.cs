/*
 * Sets up the pools, factories and singletons when the object awakes and hooks the player into
 * scene load events. Each frame it drives the message display, and each physics step it keeps the
 * canvas scale matched to the screen size or the player's UI scale. On destroy it clears and
 * unloads those services.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SystemManager : MonoBehaviour
{
    private void Awake()
    {
        // Time.timeScale persists across scene loads, so this restores normal speed for the new
        // scene.
        Time.timeScale = 1;
        BulletPool.get().Init();
        SoundsPool.get().Init();
        InfluenceMG.get().Init();
        ItemFactory.Instance.Init();
        Commander.Instance.Miao();
        CharacterFactory.Instance.Miao();
        StockFactory.Instance.Miao();
        SceneManager.sceneLoaded += Player.Instance.OnSceneLoaded;
        SceneManager.sceneUnloaded += Player.Instance.OnUnSceneLoaded;
    }


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        MessageShow.Instance.Update();
    }

    void FixedUpdate()
    {
        // The canvas scale is 1 only when both dimensions are below 1080p, and 2 otherwise. For
        // example, 1600x900 gives 1, while 1280x1200 gives 2 because its height is not below 1080.
        if (Screen.width < 1920 && Screen.height < 1080)
        {
            Canvas cav = UtilsUnity.GetCanvas();
            if (cav && Mathf.Abs(cav.scaleFactor - 1) > 0.01f)
            {
                cav.scaleFactor = 1;
            }
            
        }
        else
        {
            Canvas cav = UtilsUnity.GetCanvas();
            if (cav && Mathf.Abs(cav.scaleFactor - 2) > 0.01f)
            {
                cav.scaleFactor = 2;
            }
        }

        // A positive player UIScale overrides the screen-based value from the steps above. The
        // 0.01 tolerance avoids writing scaleFactor again on every step.
        if (Player.Instance.m_UIScale > 0)
        {
            Canvas cav = UtilsUnity.GetCanvas();
            if (cav && Mathf.Abs(cav.scaleFactor - Player.Instance.m_UIScale) > 0.01f)
            {
                cav.scaleFactor = Player.Instance.m_UIScale;
            }
        }
    }

    void OnDestroy()
    {
        ItemFactory.Instance.Clear();
        InfluenceMG.get().Clear();
        SceneManager.sceneLoaded -= Player.Instance.OnSceneLoaded;

        BulletPool.get().OnSceneUnloaded();
        SoundsPool.get().OnSceneUnloaded();
    }
}
