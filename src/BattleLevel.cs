/*
 * Battle level that, on success, raises the saved battle progress to this level's number plus one
 * and saves it.
 */
using UnityEngine;

//战斗关卡DEMO
public class BattleLevel : Level
{
    public int Level;

    private void Awake()
    {

    }

    //设置完成状态给关卡,这个方法子类会重写
    public override void OnSucceed()
    {
        base.OnSucceed();
        if(Player.Instance.m_BattleLevel < Level + 1)
        {
            Player.Instance.m_BattleLevel = Level + 1;
            Player.Instance.save();
        }
    }

}
