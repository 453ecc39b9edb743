using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstSceneLoadsAndANewPlayerOwnsTheFirstShip()
    {
        World.Reset();
        World.Load();

        Assert.Single(Player.Instance.m_Ships);
        Assert.IsType<First>(Player.Instance.m_Ships[0]);
        Assert.NotNull(ItemFactory.Instance.createItem("WEAPON_SMALL_KINETICS_LIGHT_MACHINE_GUN"));
    }
}
