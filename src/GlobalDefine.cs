/*
 * Holds a shared string-change callback type and OneUnit, a constant of 0.001.
 */
using UnityEngine;

public class GlobalDefine
{
    public delegate void OnStringCallback(string newString);

    public static float OneUnit = 0.001f;
}
