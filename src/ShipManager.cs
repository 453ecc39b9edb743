using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ships awake in the scene. Ships add themselves in Awake and leave in OnDestroy; stones and
/// other objects built as a Ship that do not fight go to m_NoShps instead.
/// </summary>
public class ShipManager
{
    static public ShipManager Instance = new ShipManager();

    public List<Ship> m_NoShps = new List<Ship>();

    private List<Ship> m_Ships = new List<Ship>();

    private ShipManager()
    {
    }

    /// <summary>
    /// Fighting ships, hidden ones included.
    /// </summary>
    public int NumShips
    {
        get
        {
            // A ship destroyed without its OnDestroy (an engine that skips it) is dropped here.
            m_Ships.RemoveAll(ship => ship == null);
            return m_Ships.Count;
        }
    }

    public Ship GetShip(int i)
    {
        return m_Ships[i];
    }

    public void AddShip(Ship ship)
    {
        List<Ship> list = (ship is Stone) ? m_NoShps : m_Ships;
        if (!list.Contains(ship))
        {
            list.Add(ship);
        }
    }

    public void RemoveShip(Ship ship)
    {
        m_Ships.Remove(ship);
        m_NoShps.Remove(ship);
    }

    /// <summary>
    /// 所有船的预制：the prefabs under Perfabs/Ships that hold a Ship, in load order.
    /// </summary>
    public List<GameObject> GetAllShipList()
    {
        List<GameObject> ships = new List<GameObject>();
        foreach (GameObject go in Resources.LoadAll<GameObject>("Perfabs/Ships"))
        {
            if (go != null && go.GetComponent<Ship>() != null)
            {
                ships.Add(go);
            }
        }
        return ships;
    }
}
