/*
 * Places Silica Collectors in the shared world, runs simulated time, and checks their hover text,
 * capacity, extraction and ward handling. Each test uses its own x position, so the ore and
 * effects counted near one collector's spawn point belong to that collector alone.
 */
using System.Linq;
using GlassPieces.Functions;
using UnityEngine;
using Xunit;

namespace GlassPieces.Tests;

[Collection("world")]
public class CollectorTests
{
    private readonly Player _player;

    public CollectorTests(GameFixture game)
    {
        _player = game.Player;
        // xUnit makes a new instance for each test, so every test starts at 300 seconds per unit.
        GameFixture.Set(Plugin._secPerUnit, 300f);
    }

    private static int Count(string name, Collector collector) =>
        World.Objects.Count(o => o.name == name && Vector3.Distance(o.transform.position, collector.m_spawnPoint.position) < 3f);

    private static Collector PlaceAndRun(float x, float seconds)
    {
        Collector collector = GameFixture.Place("BGP_SilicaCollector", x).GetComponent<Collector>();
        World.Run(seconds, 1f);
        return collector;
    }

    [Fact]
    public void A_placed_collector_fills_over_time_and_hands_out_its_ore()
    {
        // At 300 s a unit, 650 s make 2 units with the third 50 s along, which leaves about 250 s,
        // shown as 04:xx.
        Collector collector = PlaceAndRun(100f, 650f);
        // The spawn point must be the placed copy's own child, not the prefab's.
        Assert.NotSame(Utils.FindChild(ZNetScene.instance.GetPrefab("BGP_SilicaCollector").transform, "spawnpoint"), collector.m_spawnPoint);
        Assert.Same(collector.transform, collector.m_spawnPoint.parent);
        Assert.Matches(@"^Silica Collector\nCollecting Silica Ore\n\( 2 / 10 \) <color=orange>\[ 04:\d\d \]</color>\n\[<color=yellow><b>E</b></color>\] Extract$",
            collector.GetHoverText());

        Assert.True(collector.Interact(_player, false, false));
        Assert.Equal(2, Count("BGP_SilicaOre(Clone)", collector));
        Assert.Equal(1, Count("sfx_pickable_pick(Clone)", collector));
        Assert.Equal(1, Count("vfx_pickable_pick(Clone)", collector));
        Assert.Contains("( 0 / 10 )", collector.GetHoverText());
    }

    [Fact]
    public void Using_an_empty_collector_does_nothing()
    {
        Collector collector = PlaceAndRun(110f, 1f);
        Assert.False(collector.Interact(_player, false, false));
        Assert.Equal(0, Count("BGP_SilicaOre(Clone)", collector));
        Assert.Equal(0, Count("sfx_pickable_pick(Clone)", collector));
    }

    [Fact]
    public void A_collector_stops_full_at_its_capacity()
    {
        // 4000 s would make 13 units at 300 s each, so the count must stop at 10 and the working
        // effect must turn off.
        Collector collector = PlaceAndRun(120f, 4000f);
        Assert.StartsWith("Silica Collector\nFull Silica Ore\n( 10 / 10 ) <color=orange></color>", collector.GetHoverText());
        Assert.False(collector.m_workingEffect.activeSelf);
        try
        {
            // Lowering the cap below the stored 10 leaves the count as it is.
            GameFixture.Set(Plugin._maxProduct, 5);
            Assert.Contains("( 10 / 5 ) <color=orange></color>", collector.GetHoverText());
        }
        finally
        {
            GameFixture.Set(Plugin._maxProduct, 10);
        }
        Assert.True(collector.Interact(_player, false, false));
        Assert.Equal(10, Count("BGP_SilicaOre(Clone)", collector));
        // Once the collector is emptied, a single 10 s frame must turn the working effect back on.
        World.Step(10f);
        Assert.True(collector.m_workingEffect.activeSelf);
    }

    [Fact]
    public void Another_players_ward_denies_the_collector()
    {
        Collector collector = PlaceAndRun(130f, 650f);
        GameObject ward = new("guard_stone");
        // A creator ID other than the player's makes this ward belong to someone else.
        ward.AddComponent<PrivateArea>().m_creator = _player.GetPlayerID() + 1;
        ward.transform.position = collector.transform.position;
        try
        {
            Assert.Equal("Silica Collector\nYou have no access here", collector.GetHoverText());
            Assert.True(collector.Interact(_player, false, false));
            Assert.Equal(0, Count("BGP_SilicaOre(Clone)", collector));
        }
        finally
        {
            Object.Destroy(ward);
        }
        // With the ward gone, the 2 units kept through the denied use now come out.
        Assert.True(collector.Interact(_player, false, false));
        Assert.Equal(2, Count("BGP_SilicaOre(Clone)", collector));
    }
}
