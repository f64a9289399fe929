/*
 * Checks the sliding glass pieces: a window whose panel moves between its point1 and point2
 * markers when used, and an automatic door that opens while the player is near. Positions are
 * compared with those marker children to within 0.01 units. Door sounds are counted as spawned
 * clones.
 */
using System.Linq;
using GlassPieces.Functions;
using UnityEngine;
using Xunit;

namespace GlassPieces.Tests;

[Collection("world")]
public class SliderTests
{
    private readonly Player _player;

    public SliderTests(GameFixture game) => _player = game.Player;

    private static int Sounds() => World.Objects.Count(o => o.name == "bgp_sfx_door_open(Clone)");

    private static Transform Panel(GameObject piece) => Utils.FindChild(piece.transform, "panel");

    private static void AssertAt(GameObject piece, string point) =>
        Assert.True(Vector3.Distance(Panel(piece).position, Utils.FindChild(piece.transform, point).position) < 0.01f, $"not at {point}");

    [Fact]
    public void Using_a_sliding_window_slides_it_open_and_shut_with_the_door_sound()
    {
        GameObject window = GameFixture.Place("BGP_SlidingGlassWindow", 300f);
        SliderSwitch slide = Panel(window).GetComponent<SliderSwitch>();
        // One frame runs first, so the new behaviours have had Start and Update.
        World.Step(0.05f);
        AssertAt(window, "point1");
        Assert.Equal("Sliding Glass Window (Iron)\n[<color=yellow><b>E</b></color>] Open / Close", slide.GetHoverText());

        int sounds = Sounds();
        Assert.True(slide.Interact(_player, false, false));
        World.Step(0.1f);
        // A second use 0.1 s later must change nothing: only one sound plays, and the panel still
        // ends at point2.
        Assert.True(slide.Interact(_player, false, false));
        Assert.Equal(sounds + 1, Sounds());
        World.Run(1f);
        AssertAt(window, "point2");

        Assert.True(slide.Interact(_player, false, false));
        World.Run(1f);
        AssertAt(window, "point1");
        Assert.Equal(sounds + 2, Sounds());
    }

    [Fact]
    public void An_automatic_door_opens_for_a_near_player_only_while_the_setting_is_on()
    {
        GameObject door = GameFixture.Place("BGP_SlidingGlassDoor_Copper", 400f);
        try
        {
            World.Run(0.5f);
            AssertAt(door, "point1");
            // This is one unit from the door at x = 400; back at the origin, the player is 400
            // units away.
            _player.transform.position = new Vector3(400f, 0f, 1f);
            World.Run(1f);
            AssertAt(door, "point2");
            _player.transform.position = Vector3.zero;
            World.Run(1f);
            AssertAt(door, "point1");

            // With the setting off, the door must stay shut even though the player is just as
            // near.
            GameFixture.Set(Plugin._automaticDoor, Plugin.Toggle.Off);
            _player.transform.position = new Vector3(400f, 0f, 1f);
            World.Run(1f);
            AssertAt(door, "point1");
        }
        finally
        {
            // Restored even on failure, because the player and this setting are shared by every
            // test.
            _player.transform.position = Vector3.zero;
            GameFixture.Set(Plugin._automaticDoor, Plugin.Toggle.On);
        }
    }
}
