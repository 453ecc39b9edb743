/*
 * In Awake, spawns one random military-rank ship at the partner spawn point and two at the enemy
 * spawn points. It parents them under the partner and enemy Headquarters objects, and Level then
 * runs the battle as usual. RandomShip picks a prefab from ShipManager's full list, and Awake
 * instantiates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomLevel : Level
{
    public GameObject m_BornPartner;
    public GameObject m_BornEnemy1;
    public GameObject m_BornEnemy2;

    public Headquarters m_EnemyTeam;
    public Headquarters m_PartnerTeam;


    protected void Awake()
    {
        GameObject partner = GameObject.Instantiate(RandomShip());
        GameObject enemy1 = GameObject.Instantiate(RandomShip());
        GameObject enemy2 = GameObject.Instantiate(RandomShip());

        partner.transform.position = m_BornPartner.transform.position;
        enemy1.transform.position = m_BornEnemy1.transform.position;
        enemy2.transform.position = m_BornEnemy2.transform.position;

        partner.transform.SetParent(m_PartnerTeam.transform);
        enemy1.transform.SetParent(m_EnemyTeam.transform);
        enemy2.transform.SetParent(m_EnemyTeam.transform);
    }

    public GameObject RandomShip()
    {
        List<GameObject> ships = ShipManager.Instance.GetAllShipList();
        int index;
        GameObject go;
        // Draws uniformly from the list and repeats until the drawn prefab's ship rank is
        // RANK_MILITARY. It returns the prefab itself, not an instance.
        do
        {
            index = Random.Range(0, ships.Count);
            go = ships[index];
        }
        while (go.GetComponent<Ship>().m_ShipStruct.m_Rank != ShipStruct.ShipRank.RANK_MILITARY);

        return go;
    }
}
