using UnityEngine;

/// <summary>
/// A team's root object. Its ships are the Ships anywhere under it, and they fight for the team's
/// influence, so ships drawn at random (RandomLevel) take the side the scene gives the team. Once
/// none is left it goes, so a level whose TargetObj is this team is won.
/// </summary>
public class Headquarters : MonoBehaviour
{
    /// <summary>
    /// The team's side, set in the scene; empty leaves each ship its own.
    /// </summary>
    public string m_Influence = "";

    void Update()
    {
        if (!enlist(transform))
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Gives the team's influence to every ship under root. True while one of them is alive.
    /// </summary>
    private bool enlist(Transform root)
    {
        bool alive = false;
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            Ship ship = child.GetComponent<Ship>();
            if (ship)
            {
                if (!string.IsNullOrEmpty(m_Influence))
                {
                    ship.m_ShipStruct.m_Influence = m_Influence;
                }
                // A ship at zero structure is already going.
                alive |= ship.m_ShipStruct.StructurePoint > 0;
            }
            alive |= enlist(child);
        }
        return alive;
    }
}
