/*
 * Battle level whose success handling only defers to the base battle level.
 */
using UnityEngine;

public class BattleLevel6 : BattleLevel
{
    private void Awake()
    {

    }
    public override void OnSucceed()
    {
        base.OnSucceed();


    }

}
