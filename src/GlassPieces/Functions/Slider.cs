/*
 * Moves an object back and forth along ordered waypoint transforms, halting at each waypoint until
 * a player uses it again. Slider holds the movement state; SliderSwitch, on the same object,
 * supplies hover text and, on use, sets a fixed speed, restarts movement and plays the effect.
 */
using UnityEngine;

namespace GlassPieces.Functions;

public class Slider : MonoBehaviour
{
    public float m_speed;
    public int m_startPoint;
    public bool m_canMove = true;
    public Transform[] m_points;
    public EffectList m_slideEffect;

    private int m_targetPoint;
    private bool m_reverse;


    private void Start()
    {
        // Snapping to the start point makes the first Update see an arrival, which halts movement
        // and picks the next target, so the object waits for a use.
        transform.position = m_points[m_startPoint].position;
        m_targetPoint = m_startPoint;
        m_slideEffect.m_effectPrefabs = new EffectList.EffectData[]
        {
            new EffectList.EffectData()
            {
                m_prefab = SetupPrefabs._sfxOpen,
                m_enabled = true,
                m_variant = -1,
            },
        };
    }
    
    private void Update()
    {
        if (Vector3.Distance(transform.position, m_points[m_targetPoint].position) < 0.01f)
        {
            m_canMove = false;
            // Ends reverse direction: with three points, arriving at index 2 targets 1 going back,
            // and arriving at 0 targets 1 going forward.
            if (m_targetPoint == m_points.Length - 1)
            {
                m_reverse = true;
                m_targetPoint--;
            } else if (m_targetPoint == 0)
            {
                m_reverse = false;
                m_targetPoint++;
            }
            else if (m_reverse)
                m_targetPoint--;
            else
                m_targetPoint++;
        }
        if (m_canMove)
            transform.position = Vector3.MoveTowards(transform.position, m_points[m_targetPoint].position, m_speed * Time.deltaTime);
    }
}

public class SliderSwitch : MonoBehaviour, Hoverable, Interactable
{
    public Slider slider;
    public string m_name;
    private void Start()
    {
        m_name = GetComponentInParent<Piece>().m_name;
        slider = gameObject.GetComponent<Slider>();
    }

    public string GetHoverText()
    {
        return Localization.instance.Localize(m_name + "\n[<color=yellow><b>$KEY_Use</b></color>]$bgp_activate");
    }

    public string GetHoverName()
    {
        return m_name;
    }

    public bool Interact(Humanoid user, bool hold, bool alt)
    {
        if (hold)
            return false;
        
        // While already moving, the use is accepted but changes nothing and plays no effect.
        if (slider.m_canMove) return true;
        // This replaces any speed set on the Slider.
        slider.m_speed = 3f;
        slider.m_canMove = true;
        slider.m_slideEffect.Create(this.transform.position, this.transform.rotation, this.transform, 1f, -1);
        return true;
    }

    public bool UseItem(Humanoid user, ItemDrop.ItemData item)
    {
        return false;
    }
}
