/*
 * Static game helpers: finding the ship that owns an object, a Steam availability check, a guard
 * that a ship is being driven, and a date seed that drives daily prices and shop contents.
 */
using UnityEngine;
using System;
using Ether.DualityShip;
using Math;

class UtilsGame
{


    /// <summary>
    /// Returns true when obj's owning ship differs from ship, including when obj belongs to no
    /// ship; returns false for null input or for the same ship.
    /// </summary>
    public static bool IsOfShips(Ship ship, GameObject obj)
    {
        if (obj == null || ship == null)
            return false;

        Ship objShip = FindShip(obj);
        if (ship != objShip)
            return true;
        return false;
    }

    /// <summary>
    /// Walks up the parent chain. A Ship on the object wins, then a UAVFunction whose Ship holds a
    /// Ship component; returns null once the root is passed.
    /// </summary>
    public static Ship FindShip(GameObject obj)
    {
        while (obj)
        {
            Ship ship = obj.GetComponent<Ship>();
            if (ship)
            {
                return ship;
            }
            UAVFunction uav = obj.GetComponent<UAVFunction>();

            if (uav && uav.Ship && uav.Ship.GetComponent<Ship>()) {
                return uav.Ship.GetComponent<Ship>();
            }

            if (obj.transform.parent)
            {
                obj = obj.transform.parent.gameObject;
            }
            else {
                obj = null;
            }
        }

        return null;
    }

    public static bool IsSteamMG()
    {
        
        GameObject mg = GameObject.FindGameObjectWithTag("SteamMG");
        if (mg && mg.activeSelf && SteamManager.Initialized)
        {
            return true;
        }
        return false;
    }

    public static bool CheckSelectShip()
    {
        if (Player.Instance.m_DriveLevel == Driver.DriveLevel.LEVEL_NULL || Player.Instance.GetCurrentShip() == null)
        {
            MessageShow.Instance.Messaage("你没有驾驶船，你可以去船坞看看。");
            return false;
        }
        return true;
    }
    public static int GetSeedToday() {
        // Within a month the seed grows by one per day.
        return DateTime.Now.Year * 360 + DateTime.Now.Month * 30 + DateTime.Now.Day;
    }

    public static float GetPrice(Item item)
    {
        // The daily factor is clamped to 0.3 to 1.7, so the price is 15% to 85% of m_Price; a
        // factor of 1.2 on 100 gives 60.
        float rand = UtilsMath.rand((int)item.m_Type, GetSeedToday()) + 1;
        rand = Mathf.Clamp(rand, 0.3f, 1.7f);
        return item.m_Price * 0.5f * rand;
    }
}
