using UnityEngine;

/// <summary>
/// A team's root object. Its ships are the Ships anywhere under it; once none is left it goes, so
/// a level whose TargetObj is this team is won.
/// </summary>
public class Headquarters : MonoBehaviour
{
    void Update()
    {
        if (!hasShip(transform))
        {
            Destroy(gameObject);
        }
    }

    private static bool hasShip(Transform root)
    {
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            Ship ship = child.GetComponent<Ship>();
            // A ship at zero structure is already going.
            if (ship && ship.m_ShipStruct.StructurePoint > 0)
            {
                return true;
            }
            if (hasShip(child))
            {
                return true;
            }
        }
        return false;
    }
}
