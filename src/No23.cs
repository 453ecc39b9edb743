/*
 * The level numbered 23, built on MineFiledLevel with a MineFiled_23 mine field set in its
 * constructor and base behaviour everywhere else.
 */
using UnityEngine;

public class No23 : MineFiledLevel
{
    public No23()
    {
        m_MineFiled = new MineFiled_23();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    public virtual void OnStart()
    {

    }

    public override void OnSucceed()
    {
        base.OnSucceed();
    }

    protected override void OnLose()
    {
        base.OnLose();
    }

}
