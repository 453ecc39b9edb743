/*
 * Battle level that adds a Brother ship reference and otherwise keeps the base success handling.
 */
using UnityEngine;

public class BattleLevel3 : BattleLevel
{
    private void Awake()
    {
    }
    public Ship Brother;

    public override void OnSucceed()
    {
        base.OnSucceed();


    }

}
