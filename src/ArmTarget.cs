/*
 * Holds one target candidate: the object, its distance and a type tag that the constructor leaves
 * at NONE.
 */
using UnityEngine;
public class ArmTarget//目标描述
{
    public enum TargetType
    {
        NONE,
        SHIP,
        FLYITEM
    }
    public ArmTarget(GameObject target = null, float distance = 0.0f)
    {
        Target = target;
        // Field initializers run before this body, so the default constructor leaves Distance at
        // 0, not float.MaxValue.
        Distance = distance;
    }

    public GameObject Target = null;//目标
    public float Distance = float.MaxValue;//目标距离
    public TargetType Type = TargetType.NONE;//目标类型
}
