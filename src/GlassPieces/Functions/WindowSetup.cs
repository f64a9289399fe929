/*
 * Makes a prefab's child named panel slide between its point1 and point2 markers, with a
 * SliderSwitch to work it. A door's panel also gets AutomaticDoor, which triggers that switch as
 * the local player comes near or goes away.
 */
using UnityEngine;

namespace GlassPieces.Functions;

public static class WindowSetup
{
    public static void SlidingGlassDoor(GameObject prefab)
    {
        SlidingGlassWindow(prefab).AddComponent<AutomaticDoor>();
    }

    public static GameObject SlidingGlassWindow(GameObject prefab)
    {
        GameObject panel = Utils.FindChild(prefab.transform, "panel").gameObject;
        Slider slider = panel.AddComponent<Slider>();
        slider.m_points = new[] { Utils.FindChild(prefab.transform, "point1"), Utils.FindChild(prefab.transform, "point2") };
        slider.m_startPoint = 0;
        slider.m_slideEffect = new EffectList();
        panel.AddComponent<SliderSwitch>();
        return panel;
    }
}

public class AutomaticDoor : MonoBehaviour
{
    private void Update()
    {
        if (Plugin._automaticDoor.Value == Plugin.Toggle.Off || !Player.m_localPlayer) return;

        Slider slider = GetComponent<Slider>();
        bool near = Vector3.Distance(Player.m_localPlayer.transform.position, slider.m_points[0].position) < 3f;
        bool shut = Vector3.Distance(transform.position, slider.m_points[0].position) < 0.01f;
        bool open = Vector3.Distance(transform.position, slider.m_points[1].position) < 0.01f;
        // The switch is triggered only while m_canMove is false. It fires when the player is
        // within 3 units of point1 and the panel sits at point1, or is farther away and the panel
        // sits at point2.
        if (!slider.m_canMove && (near ? shut : open))
        {
            GetComponent<SliderSwitch>().Interact(Player.m_localPlayer, false, false);
        }
    }
}
