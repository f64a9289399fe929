// Stand-in for Valheim's items, pieces, effects, players, wards and text (assembly_valheim): the members that the
// mod uses, each doing the game's part in its plainest form.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Game item, piece, effect, player, ward and text types cut down to plain fields and calls; the
/// Read overrides fill one field from a text argument or an asset bundle.
/// </summary>
public interface Hoverable
{
    string GetHoverText();
    string GetHoverName();
}

public interface Interactable
{
    bool Interact(Humanoid user, bool hold, bool alt);
    bool UseItem(Humanoid user, ItemDrop.ItemData item);
}

public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData = new();

    internal override void Read(string argument, AssetBundle bundle) => m_itemData.m_shared.m_name = argument;

    public class ItemData
    {
        public SharedData m_shared = new();

        public class SharedData
        {
            public string m_name = "";
            public PieceTable m_buildPieces;
        }
    }
}

public class Smelter : MonoBehaviour
{
    public List<ItemConversion> m_conversion = new();

    public class ItemConversion
    {
        public ItemDrop m_from;
        public ItemDrop m_to;
    }
}

public class DropTable
{
    public List<DropData> m_drops = new();

    public struct DropData
    {
        public GameObject m_item;
        public int m_stackMin;
        public int m_stackMax;
        public float m_weight;
        public bool m_dontScale;
    }
}

public class MineRock : MonoBehaviour
{
    public DropTable m_dropItems = new();

    internal override void Read(string argument, AssetBundle bundle) =>
        m_dropItems.m_drops.Add(new DropTable.DropData { m_item = bundle.LoadAsset<GameObject>(argument), m_stackMin = 1, m_stackMax = 1, m_weight = 1f });
}

public class EffectList
{
    public EffectData[] m_effectPrefabs = new EffectData[0];

    public GameObject[] Create(Vector3 basePos, Quaternion baseRot, Transform baseParent = null, float scale = 1f, int variant = -1) =>
        m_effectPrefabs.Where(e => e.m_enabled && (e.m_variant < 0 || e.m_variant == variant)).Select(e =>
        {
            GameObject effect = Object.Instantiate(e.m_prefab, basePos, baseRot);
            effect.transform.parent = baseParent;
            return effect;
        }).ToArray();

    public class EffectData
    {
        public GameObject m_prefab;
        public bool m_enabled = true;
        public int m_variant = -1;
    }
}

public class CraftingStation : MonoBehaviour
{
    public string m_name = "";
}

public class Piece : MonoBehaviour
{
    public string m_name = "";
    public PieceCategory m_category;
    public CraftingStation m_craftingStation;
    public Requirement[] m_resources = new Requirement[0];

    internal override void Read(string argument, AssetBundle bundle) => m_name = argument;

    public enum PieceCategory { Misc, Crafting, BuildingWorkbench, BuildingStonecutter, Furniture, Max }

    public class Requirement
    {
        public ItemDrop m_resItem;
        public int m_amount = 1;
        public bool m_recover = true;
    }
}

public class PieceTable : MonoBehaviour
{
    public List<GameObject> m_pieces = new();
    public List<Piece.PieceCategory> m_categories = new();
    public List<string> m_categoryLabels = new();
}

public class Humanoid : MonoBehaviour { }

public class Player : Humanoid
{
    public static Player m_localPlayer;
    public long m_playerID = 1L;

    private void Awake() => m_localPlayer = this;
    public long GetPlayerID() => m_playerID;
}

// A ward: inside its radius only its creator has access.
public class PrivateArea : MonoBehaviour
{
    public float m_radius = 32f;
    public long m_creator;

    /// <summary>
    /// Here flash and wardCheck are ignored, and only the creator's player ID grants access within
    /// the radius plus the given margin. The game's ward also keeps a list of permitted players.
    /// </summary>
    public static bool CheckAccess(Vector3 point, float radius = 0f, bool flash = true, bool wardCheck = false) =>
        World.Objects.Select(o => o.GetComponent<PrivateArea>()).All(area => !area ||
            area.m_creator == Player.m_localPlayer?.GetPlayerID() || Vector3.Distance(area.transform.position, point) > area.m_radius + radius);
}

public class Localization
{
    public static Localization instance { get; } = new();
    private readonly Dictionary<string, string> m_translations = new() { ["KEY_Use"] = "E" };

    public void AddWord(string key, string value) => m_translations[key] = value;

    public string Localize(string text) => Regex.Replace(text, @"\$(\w+)", m =>
        m_translations.TryGetValue(m.Groups[1].Value, out string word) ? word : "[" + m.Groups[1].Value + "]");
}
