/*
 * Spawns 200 stones at each of levels 1, 2 and 4 and checks every roll: mass within its level's
 * range, x scale between 0.5 and 2, and purity between 1 and 100. Across all 600 purities the
 * median must be under 30, and values below 10.9 must be more than five times as common as values
 * above 90.1, so purity leans low.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StoneRollTests
{
    [Fact]
    public void StonesRollPurityMostlyLowAndMassWithinTheirLevelRange()
    {
        World.Reset();
        World.Load();
        List<float> purities = new List<float>();
        foreach (Stone.StoneLevel level in new[] { Stone.StoneLevel.LEVLE_1, Stone.StoneLevel.LEVLE_2, Stone.StoneLevel.LEVLE_4 })
        {
            for (int i = 0; i < 200; i++)
            {
                Stone stone = World.Add<Stone>("Stone", s =>
                {
                    s.gameObject.AddComponent<Rigidbody2D>();
                    s.m_StoneLevel = level;
                });
                float mass = stone.GetComponent<Rigidbody2D>().mass;
                float min = level == Stone.StoneLevel.LEVLE_1 ? 1 : level == Stone.StoneLevel.LEVLE_2 ? 15 : 200;
                float max = level == Stone.StoneLevel.LEVLE_1 ? 2 : level == Stone.StoneLevel.LEVLE_2 ? 45 : 600;
                Assert.InRange(mass, min, max);
                Assert.InRange(stone.transform.localScale.x, 0.5f, 2f);
                Assert.InRange(stone.m_Purity, 1f, 100f);
                purities.Add(stone.m_Purity);
                // Each stone is destroyed once it has been checked, so the 600 rolls do not pile
                // up in the scene.
                Object.Destroy(stone.gameObject);
            }
        }
        purities.Sort();
        Assert.True(purities[purities.Count / 2] < 30f);
        int lowest = purities.FindAll(p => p < 10.9f).Count;
        int highest = purities.FindAll(p => p > 90.1f).Count;
        Assert.True(lowest > highest * 5);
    }
}
