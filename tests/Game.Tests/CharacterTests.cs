/*
 * Checks how commander traits change a ship's multipliers, and how CharacterFactory makes traits.
 * ShipWithTraits fills the commander's slots in order and clears the rest. It then spawns a ship
 * and applies the traits with Commander.InitShip. The multipliers are read after one frame has
 * run. The second test makes each kind by its enum name, then draws 500 random traits and expects
 * every kind to come up.
 */
using System.Collections.Generic;
using Ether.DualityShip;
using UnityEngine;
using Xunit;

public class CharacterTests
{
    private static Ship ShipWithTraits(params string[] kinds)
    {
        for (int i = 0; i < Commander.Instance.m_Characters.Length; i++)
        {
            // Slots past the given kinds are set to null, so traits from an earlier call don't
            // carry over to the next ship.
            Commander.Instance.m_Characters[i] = i < kinds.Length ? CharacterFactory.Instance.CreateCharacter(kinds[i]) : null;
        }
        Ship ship = World.Ship<Ship>(InfluenceMG.INFLUENCE_PLAYER, Vector3.zero, Item.ItemsType.WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN);
        // Applies the commander's current slots to this ship, so each ship keeps the traits
        // present when it was made.
        Commander.Instance.InitShip(ship);
        return ship;
    }

    [Fact]
    public void CommanderTraitsShiftTheShipsMultipliers()
    {
        World.Reset();
        World.Load();
        Ship first = ShipWithTraits("CHARACTER_BOLD", "CHARACTER_TIMID", "CHARACTER_SD", "CHARACTER_NIUBI", "CHARACTER_OBSCENE");
        Ship second = ShipWithTraits("CHARACTER_CRAZY", "CHARACTER_CALM", "CHARACTER_CHANGED", "CHARACTER_BRAVE");
        // The base range is read from a new weapon, so the expected value is that range times 1.2
        // rather than a fixed number.
        float range = ((Weapon)ItemFactory.Instance.createItem("WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN")).ShutRange;
        // The ships are checked only after a frame has run.
        World.Frames(1);

        Assert.Equal(1.2f, first.VelocityMutiple, 3);
        Assert.Equal(1.2f, first.BackMoveMutiple, 3);
        Assert.Equal(0.8f, first.m_SkillCoolingTimeMaxMultiply, 3);
        Assert.Equal(1.2f, first.DamageMultiply, 3);
        Assert.Equal(1.2f, first.ShotRangeMultiply, 3);
        Assert.Equal(range * 1.2f, first.m_WeaponSlots[0].m_Weapon.ShutRange, 3);
        Assert.Equal(1f, first.ShotVelocityMultiply);
        // The first ship keeps 100 structure points, while the second's traits raise it to 125.
        Assert.Equal(100f, first.m_ShipStruct.StructurePoint);

        Assert.Equal(0.75f, second.ShotVelocityMultiply, 3);
        Assert.Equal(1.05f, second.VelocityMutiple, 3);
        Assert.Equal(1.05f, second.BackMoveMutiple, 3);
        Assert.Equal(1.05f, second.DamageMultiply, 3);
        Assert.Equal(1.05f, second.ShotRangeMultiply, 3);
        Assert.Equal(0.95f, second.m_SkillCoolingTimeMaxMultiply, 3);
        Assert.Equal(1.25f, second.m_WeaponAngleMultiply, 3);
        Assert.Equal(125f, second.m_ShipStruct.StructurePoint, 3);
    }

    [Fact]
    public void TheFactoryMakesEachKindByItsNameAndRandomlyReachesEveryKind()
    {
        World.Reset();
        List<Character.CharacterKind> kinds = new List<Character.CharacterKind>();
        foreach (Character.CharacterKind kind in System.Enum.GetValues(typeof(Character.CharacterKind)))
        {
            Character character = CharacterFactory.Instance.CreateCharacter(kind.ToString());
            // CHARACTER_NONE is the one kind that gives null and is left out of the count.
            if (kind == Character.CharacterKind.CHARACTER_NONE)
            {
                Assert.Null(character);
                continue;
            }
            Assert.Equal(kind, character.m_Kind);
            // Each call returns a new instance, even for the same name.
            Assert.NotSame(character, CharacterFactory.Instance.CreateCharacter(kind.ToString()));
            kinds.Add(kind);
        }
        // A name that matches no enum name gives null.
        Assert.Null(CharacterFactory.Instance.CreateCharacter("胆大"));

        HashSet<Character.CharacterKind> picked = new HashSet<Character.CharacterKind>();
        for (int i = 0; i < 500; i++)
        {
            picked.Add(CharacterFactory.Instance.RandomCreateOne().m_Kind);
        }
        // The 500 random draws must reach as many distinct kinds as the factory makes by name.
        Assert.Equal(kinds.Count, picked.Count);
    }
}
