/*
 * Battle level with no behaviour of its own beyond the base battle level.
 */
using UnityEngine;

public class BattleLevel1 : BattleLevel
{
    private void Awake()
    {
    }

}
