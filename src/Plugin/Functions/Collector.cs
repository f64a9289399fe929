/*
 * Runs a networked building that builds up product over elapsed game time and drops it as items
 * when a player uses it. In Awake the owner stamps a start time in the shared ZDO and starts an
 * UpdateTicks loop. On each tick the owner turns the seconds since the last tick into progress and
 * raises the stored level by whole units, up to m_maxProduct. Using the building sends
 * RPC_Extract, which spawns one item per stored unit, sets the level to zero and tells every peer
 * to refresh the working effect. Level, progress and timestamp are all kept in the ZDO, so every
 * peer reads the same values.
 */
using System;
using UnityEngine;

namespace GlassPieces.Functions;

public class Collector : MonoBehaviour, Hoverable, Interactable
{
    public string m_name = "";
    /// <summary>
    /// Seconds of progress needed for one unit. The default of 1200 is twenty minutes, and config
    /// replaces it through the Awake patch and SetCollector.
    /// </summary>
    public float m_secPerUnit = 1200f;
    /// <summary>
    /// The cap that IncreaseLevel clamps to. While the level is below it, the building counts as
    /// collecting and shows its working effect.
    /// </summary>
    public int m_maxProduct = 4;
    public EffectList m_spawnEffect = new EffectList();
    /// <summary>
    /// Extracted items spawn scattered around this point, and the spawn effect plays here.
    /// </summary>
    public Transform m_spawnPoint;
    public ItemDrop m_productItem;
    /// <summary>
    /// UpdateEffects turns this on while the level is below the cap and off once the building is
    /// full.
    /// </summary>
    public GameObject m_workingEffect;
    public ZNetView m_nview;

    public string m_extractText = "$bgp_collector_extract";
    public string m_collectingText = "$bgp_collector_collecting";
    public string m_fullText = "$bgp_collector_full";
    private Collider m_collider;
    private Piece m_piece;

    public void Awake()
    {
        m_nview = this.GetComponent<ZNetView>();
        m_collider = this.GetComponentInChildren<Collider>();
        m_piece = this.GetComponent<Piece>();
        // Without a ZDO the object has no network state, so no timestamp, RPC handlers or tick
        // timer are set up.
        if (m_nview.GetZDO() == null)
        {
            return;
        }
        // Only the owner writes the timestamp, and only when none is stored. A reloaded building
        // keeps its old timestamp, so time passed while it was unloaded is counted on the first
        // tick.
        if (m_nview.IsOwner() && m_nview.GetZDO().GetLong(ZDOVars.s_lastTime, 0L) == 0L)
        {
            m_nview.GetZDO().Set(ZDOVars.s_lastTime, ZNet.instance.GetTime().Ticks);
        }
        m_nview.Register("RPC_Extract", RPC_Extract);
        m_nview.Register("RPC_UpdateEffects", RPC_UpdateEffects);
        // Fires immediately and then every ten seconds on every peer, but only the owner advances
        // progress.
        InvokeRepeating("UpdateTicks", 0f, 10f);
    }

    public string GetHoverText()
    {
        // Players without ward access see only the name and a no-access notice.
        if (!PrivateArea.CheckAccess(this.transform.position, 0f, false, false))
        {
            return Localization.instance.Localize(m_name + "\n$bgp_noaccess");
        }

        int level = GetLevel();
        string statusText = GetStatusText();
        string productName = m_productItem.m_itemData.m_shared.m_name;
        string hoverText =
            m_name + "\n" +
            statusText + " " + productName + "\n" +
            "( " + level + " / " + m_maxProduct + " ) " + "<color=orange>" + TimeLeft() + "</color>";
        // The use prompt appears only when at least one unit is ready.
        if (level > 0)
        {
            hoverText = hoverText + "\n" + "[<color=yellow><b>$KEY_Use</b></color>] " + m_extractText;
        }
        return Localization.instance.Localize(hoverText);
    }

    public string GetHoverName()
    {
        return m_name;
    }

    public bool Interact(Humanoid character, bool repeat, bool alt)
    {
        // Held-key repeats are ignored, so one press extracts only once.
        if (repeat)
        {
            return false;
        }
        // Returns true even when access is denied, so the interaction counts as handled even
        // though nothing happens.
        if (!PrivateArea.CheckAccess(this.transform.position))
        {
            return true;
        }
        if (GetLevel() <= 0)
        {
            return false;
        }
        Extract();
        return true;
    }

    private string GetStatusText()
    {
        if (GetLevel() < m_maxProduct)
        {
            return m_collectingText;
        }

        return m_fullText;
    }

    public bool UseItem(Humanoid user, ItemDrop.ItemData item)
    {
        return false;
    }

    public void Extract()
    {
        m_nview.InvokeRPC("RPC_Extract");
    }

    public void RPC_Extract(long caller)
    {
        int level = GetLevel();
        if (level <= 0)
        {
            return;
        }

        // The effect plays once per extraction, however many items are spawned.
        m_spawnEffect.Create(m_spawnPoint.position, Quaternion.identity, null);

        for (int i = 0; i < level; i++)
        {
            Vector2 randomInsideUnitCircle = UnityEngine.Random.insideUnitCircle * 0.5f;
            // Each item gets a random horizontal offset within 0.5 and sits 0.25 higher per index.
            // For example, the fourth item (i = 3) spawns 0.75 above the spawn point, which keeps
            // the items apart.
            Vector3 spawnPoint = m_spawnPoint.position + new Vector3(randomInsideUnitCircle.x, 0.25f * i, randomInsideUnitCircle.y);
            UnityEngine.Object.Instantiate(m_productItem, spawnPoint, Quaternion.identity);
        }

        // The level is reset before the broadcast, so each peer's UpdateEffects reads zero and
        // turns the working effect back on.
        ResetLevel();
        m_nview.InvokeRPC(ZNetView.Everybody, "RPC_UpdateEffects");
    }

    /// <summary>
    /// Reads the stored timestamp and replaces it with the current time in one step, so a second
    /// call in the same tick would return about zero. A missing timestamp defaults to now, giving
    /// zero. A negative span, which happens when the clock is behind the stored time, is clamped to
    /// zero.
    /// </summary>
    private float GetTimeSinceLastUpdate()
    {
        DateTime lastTime = new DateTime(m_nview.GetZDO().GetLong(ZDOVars.s_lastTime, ZNet.instance.GetTime().Ticks));
        DateTime time = ZNet.instance.GetTime();
        TimeSpan span = time - lastTime;
        m_nview.GetZDO().Set(ZDOVars.s_lastTime, time.Ticks);
        double totalSeconds = span.TotalSeconds;
        if (totalSeconds < 0.0)
        {
            totalSeconds = 0.0;
        }
        return (float)totalSeconds;
    }

    public void ResetLevel()
    {
        m_nview.GetZDO().Set(ZDOVars.s_level, 0);
    }

    public void IncreaseLevel(int amount)
    {
        int level = GetLevel();
        level += amount;
        // Units above the cap are dropped. For example, level 9 plus 3 with a cap of 10 is stored
        // as 10.
        level = Mathf.Clamp(level, 0, m_maxProduct);
        m_nview.GetZDO().Set(ZDOVars.s_level, level);
    }

    /// <summary>
    /// Returns 0 when there is no ZDO, so hover text and effects still work on an unnetworked
    /// object.
    /// </summary>
    private int GetLevel()
    {
        if (m_nview.GetZDO() != null)
        {
            return m_nview.GetZDO().GetInt(ZDOVars.s_level);
        }
        return 0;
    }

    public void UpdateTicks()
    {
        if (m_nview.IsOwner())
        {
            // The timestamp moves forward even when the building is full, so time spent full never
            // turns into progress later.
            float timeSinceLastUpdate = GetTimeSinceLastUpdate();
            if (GetLevel() < m_maxProduct)
            {
                float currentTime = m_nview.GetZDO().GetFloat(ZDOVars.s_product);
                currentTime += timeSinceLastUpdate;
                // The comparison is strict, so progress of exactly m_secPerUnit waits for the next
                // tick. Any remainder is discarded: with 1200 seconds per unit and 2500 seconds of
                // progress, the level rises by 2 and the extra 100 seconds are lost.
                if (currentTime > m_secPerUnit)
                {
                    int increase = (int)(currentTime / m_secPerUnit);
                    IncreaseLevel(increase);
                    currentTime = 0f;
                }
                m_nview.GetZDO().Set(ZDOVars.s_product, currentTime);
            }
        }
        // Runs on every peer each tick, so the effect stays in step even without the broadcast.
        UpdateEffects();
    }

    public void RPC_UpdateEffects(long caller)
    {
        UpdateEffects();
    }

    public void UpdateEffects()
    {
        bool active = GetLevel() < m_maxProduct;
        m_workingEffect.SetActive(active);
    }

    private string TimeLeft()
    {
        if (GetLevel() >= this.m_maxProduct)
            return "";

        // Only the owner shows a countdown. Other peers get an empty string.
        if (!m_nview.IsValid() || !m_nview.IsOwner())
        {
            return "";
        }

        float currentTime = m_nview.GetZDO().GetFloat(ZDOVars.s_product);
        // Progress is only stored every ten seconds, so the countdown jumps in steps rather than
        // running smoothly. For example, progress of 1000 out of 1200 gives about 200 seconds,
        // shown as "[ 03:20 ]".
        float left = m_secPerUnit - currentTime - Time.deltaTime;

        int min = (int)(left / 60);
        int sec = (int)(left % 60);

        return $"[ {min:00}:{sec:00} ]";
    }
}
