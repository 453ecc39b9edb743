/*
 * Escort level: it is lost once the escorted ship or its target object is gone, and won once the
 * two are closer than 7 units.
 */
using UnityEngine;

public class BattleLevel2 : BattleLevel
{
    private void Awake()
    {

    }


    public Ship ProtectShip;
    public GameObject ProtectTarget;
    protected override void CheckComplete()
    {
        base.CheckComplete();
        if (ProtectShip == null || ProtectTarget == null)
        {
            OnLose();
            return;
        }
        if ((ProtectShip.transform.position - ProtectTarget.transform.position).magnitude < 7)
        {
            OnSucceed();
            return;
        }
    }
}
