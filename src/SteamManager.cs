using UnityEngine;

// ReSharper disable once CheckNamespace
[DisallowMultipleComponent]
public class SteamManager : MonoBehaviour
{
    /// <summary>
    /// Always false. This class holds no other state or setup.
    /// </summary>
    public static bool Initialized {
        get { return false; }
    }
}
