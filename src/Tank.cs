/*
 * A ground ship whose skill spends 150 structure and 200 electric. The skill fires a spread of 20
 * bullets drawn at random from three prefabs, pushes the tank backward, and plays a sound.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 坦克只可以在地表上跑，但是炮火强大，可以产生大量弹幕。
/// 基础属性：血，电，5个武器槽，4个飞船组件槽，5个弹药槽。
/// 特性武器：1个。
/// 飞行技能：无。机动技能：无。战斗技能：弹幕。
/// </summary>
public class Tank : Ship {

    public GameObject m_Bullet1Perfab;
    public GameObject m_Bullet2Perfab;
    public GameObject m_Bullet3Perfab;

    private List<GameObject> m_BulletList = new List<GameObject>();
    private string SoundPath = "Perfabs/Audio/Pong";

    private float StructExpand = 150;
    private float ElectricExpand = 200;

    protected new void Start() {
        base.Start();
        m_BulletList.Add(m_Bullet1Perfab);
        m_BulletList.Add(m_Bullet2Perfab);
        m_BulletList.Add(m_Bullet3Perfab);
    }

    public override bool LaunchSkill() {
        // Both costs are checked before base.LaunchSkill is asked. If either one is short, the
        // call shows a message and returns false.
        if (m_ShipStruct.Electric < ElectricExpand
            || m_ShipStruct.StructurePoint < StructExpand) {
            MessageShow.Instance.Messaage("能量或结构值不足。");
            return false;
        }

        if (!base.LaunchSkill()) {
            return false;
        }
        float angle = 50;
        // The cross product with the z axis gives a direction perpendicular to the tank's facing
        // within the plane. This is scaled by a random 0 to 0.1, so all 20 bullets start from one
        // slightly shifted point.
        Vector3 dr = Vector3.Cross(transform.up, new Vector3(0, 0, 1)) * UnityEngine.Random.Range(0, 0.1f);
        Vector3 pos = transform.position +  dr;
        for (int i = 0; i < 20; i++) {
            // The integer Random.Range excludes its maximum, so the index is 0, 1 or 2.
            var bo = Instantiate(m_BulletList[UnityEngine.Random.Range(0, m_BulletList.Count)]);
            Bullet bullet = bo.GetComponent<Bullet>();
            // Each bullet's direction is the facing rotated by a random 0 to 50 degrees about the
            // (0,1,1) axis.
            bullet.InitParameter(pos,
                Quaternion.AngleAxis(UnityEngine.Random.Range(0, angle), new Vector3(0, 1, 1))*transform.up, 
                UnityEngine.Random.Range(5, 10), 
                UnityEngine.Random.Range(7, 10),
                UnityEngine.Random.Range(10, 80),
                "", Weapon.DamageType.TYPE_KINETIC,this,null);
            
        }
        // A recoil force of 1500 pushes the tank opposite its facing.
        AddForce(-transform.up, 1500);
        SoundsPool.get().PlaySound(SoundPath,  transform.position, 100);
        
        // Costs are deducted only after the skill has actually fired.
        m_ShipStruct.StructurePoint -= StructExpand;
        m_ShipStruct.Electric -= ElectricExpand;

        return true;
    }
}
