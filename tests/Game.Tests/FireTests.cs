/*
 * Checks ship fire in two parts: a shooter breaking through an enemy shield and then its hull, and
 * a single weapon slot's cooling, turning, fire permissions and bullet range. ShotContacts
 * supplies the collisions itself. After each World.Frames(1) it measures every FlyItem against the
 * given circle colliders and sends OnTriggerEnter2D when a pair first overlaps. It remembers
 * overlapping pairs in a static set until they separate.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static InfluenceMG;

/// <summary>
/// The physics engine's part for shots: after each frame a flying item that reaches one of the
/// colliders gets OnTriggerEnter2D with it, once per entry.
/// </summary>
static class ShotContacts
{
    /// <summary>
    /// This holds the pairs that are overlapping now. A pair leaves the set when it separates or
    /// either side is inactive, so a later entry fires again. Nothing in this class clears the set
    /// between tests.
    /// </summary>
    static HashSet<(FlyItem, Collider2D)> s_Touching = new HashSet<(FlyItem, Collider2D)>();

    public static void Frames(int count, params Collider2D[] colliders)
    {
        for (int i = 0; i < count; i++)
        {
            World.Frames(1);
            foreach (FlyItem item in Object.FindObjectsOfType<FlyItem>())
            {
                foreach (Collider2D collider in colliders)
                {
                    // Overlap is two circles whose centres are closer than the sum of their world
                    // radii; for example, radii 0.5 and 1 touch within 1.5.
                    float reach = Radius(item.GetComponent<Collider2D>()) + Radius(collider);
                    if (!collider.gameObject.activeInHierarchy || !item.gameObject.activeInHierarchy || (item.transform.position - collider.transform.position).magnitude > reach)
                    {
                        s_Touching.Remove((item, collider));
                    }
                    else if (s_Touching.Add((item, collider)))
                    {
                        item.gameObject.SendMessage("OnTriggerEnter2D", collider);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Registers an inactive trigger prefab under path on the given layer with component T; its
    /// circle collider is what Radius measures.
    /// </summary>
    public static GameObject Register<T>(string path, int layer = 0) where T : Component
    {
        GameObject go = new GameObject(path);
        go.SetActive(false);
        go.layer = layer;
        go.AddComponent<CircleCollider2D>().isTrigger = true;
        go.AddComponent<T>();
        EngineHost.RegisterPrefab(path, go);
        return go;
    }

    static float Radius(Collider2D collider)
    {
        // The cast means every collider passed to Frames must be a CircleCollider2D. The radius is
        // scaled by the absolute x scale of the object and each parent; for example, 0.5 under
        // scales 2 and 3 gives 3.
        float radius = ((CircleCollider2D)collider).radius;
        for (Transform t = collider.transform; t; t = t.parent)
        {
            radius *= Mathf.Abs(t.localScale.x);
        }
        return radius;
    }
}

public class FireTests
{
    [Fact]
    public void ShipShootsThroughAnEnemyShieldAndDestroysIt()
    {
        World.Reset();
        World.RegisterFlyItem<Bullet>("Perfabs/Bullet/LiveBullet");
        World.RegisterSound("Perfabs/Audio/Da", 0.1f);
        ShotContacts.Register<ShildFunction>("Perfabs/Feature/Small/Shild", LayerMask.NameToLayer("Shild"));
        Ship target = null;
        FeatureSlot slot = null;
        World.Load(() =>
        {
            target = World.Ship<Ship>(INFLUENCE_FIRE_STAR, new Vector3(0, 2.5f, 0));
            // The target cannot move, has 20 structure points and no electric capacity.
            target.m_ShipStruct.VelocityMax = 0;
            target.m_ShipStruct.m_StructurePointMax = 20;
            target.m_ShipStruct.m_ElectricMax = 0;
            slot = World.Add<FeatureSlot>("FeatureSlot", null, target.gameObject);
        });
        Ship shooter = Player.Instance.m_Ships[0];
        int shots = 0;
        // Every shot the shooter's first slot fires is counted here, for the bound on created
        // objects at the end.
        shooter.m_WeaponSlots[0].OnFireCallback = () => shots++;
        int destroyed = 0;
        target.OnShipDestory.AddListener(ship => destroyed++);
        Shild shield = (Shild)slot.Feature;
        Collider2D[] colliders = { shooter.GetComponent<Collider2D>(), slot.EmiterObject.GetComponent<Collider2D>(), target.GetComponent<Collider2D>() };
        HashSet<Object> made = new HashSet<Object>();

        // Frames run until the shield first loses energy; that first hit must leave exactly 292.
        for (int i = 0; i < 600 && shield.Energy == 300; i++)
        {
            ShotContacts.Frames(1, colliders);
        }
        Assert.Equal(300 - 8, shield.Energy);
        for (int i = 0; i < 1200 && target; i++)
        {
            // The hull must stay at 20 for as long as the shield has any energy left.
            Assert.True(shield.Energy == 0 || target.m_ShipStruct.StructurePoint == 20);
            ShotContacts.Frames(1, colliders);
            // made gathers every distinct Bullet and SoundFunction seen while the fight lasts.
            made.UnionWith(Object.FindObjectsOfType<Bullet>());
            made.UnionWith(Object.FindObjectsOfType<SoundFunction>());
        }
        Assert.False(target);
        Assert.Equal(1, destroyed);
        Assert.Equal(shooter.m_ShipStruct.StructurePointMax, shooter.m_ShipStruct.StructurePoint);
        // Sixty frames after the kill, no bullet or sound object may remain. Since made holds at
        // most half as many objects as shots fired, bullets and sounds must be reused, not made
        // one per shot.
        World.Frames(60);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
        Assert.Empty(Object.FindObjectsOfType<SoundFunction>());
        Assert.InRange(made.Count, 2, shots / 2);
    }

    [Fact]
    public void SlotCoolsTurnsAndFiresOnlyWhenAllowedAndTheShotSpendsItsRange()
    {
        World.Reset();
        World.RegisterFlyItem<Bullet>("Perfabs/Bullet/LiveBullet");
        World.Load();
        Ship ship = World.Ship<Ship>(INFLUENCE_PLAYER, new Vector3(20, 0, 0), Item.ItemsType.WEAPON_MIDDLE_KINETICS_AUTO_GUNNERY);
        ship.ShotVelocityMutiple = 2;
        ship.ShotVelocityMultiply = 0.8f;
        ship.m_WeaponAngleMultiply = 0.5f;
        WeaponSlot slot = ship.m_WeaponSlots[0];
        slot.Target = new GameObject("Aim");
        slot.Target.transform.position = new Vector3(30, 0, 0);

        // After 12 frames the slot is still cooling and has turned about 10 degrees from up toward
        // the aim point 10 to its right.
        World.Frames(12);
        Assert.False(slot.m_FireReady);
        Assert.Equal(10, Vector3.Angle(Vector3.up, slot.CurrentWeaponDirection), 1);
        World.Frames(3);
        // A shot is refused while either the slot's or the ship's m_FireLicense is off; only with
        // both on does a bullet appear and cooling restart.
        slot.m_FireLicense = false;
        slot.fire();
        slot.m_FireLicense = true;
        ship.m_FireLicense = false;
        slot.fire();
        Assert.Null(Object.FindObjectOfType<Bullet>());
        ship.m_FireLicense = true;
        slot.fire();
        Assert.False(slot.m_FireReady);

        Bullet bullet = Object.FindObjectOfType<Bullet>();
        // The bullet is still active at 34 frames and inactive at 37, having stopped about 6.5
        // from the slot.
        World.Frames(34);
        Assert.True(bullet.gameObject.activeSelf);
        World.Frames(3);
        Assert.False(bullet.gameObject.activeSelf);
        Assert.Equal(6.5, (bullet.transform.position - slot.transform.position).magnitude, 0.3);
        World.Frames(15);
        // Firing again after 15 frames reuses the same Bullet object.
        slot.fire();
        Assert.Same(bullet, Object.FindObjectOfType<Bullet>());
    }
}
