/*
 * Shared helpers: a check that ZNetScene exists, re-pointing a prefab's materials at shaders found
 * by name, and adding a prefab to ZNetScene.
 */
using UnityEngine;

namespace GlassPieces.Functions;

public static class Helper
{
    public static bool ZNetSceneAwake()
    {
        return ZNetScene.instance != null;
    }

    public static void ShaderSwap(GameObject gameObject)
    {
        foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material material in renderer.sharedMaterials)
            {
                material.shader = Shader.Find(material.shader.name);
            }
        }
    }

    public static void AddGameObject(ZNetScene zNetScene, GameObject gameObject, bool checkExisting)
    {
        if (checkExisting && zNetScene.m_prefabs.Contains(gameObject)) return;
        zNetScene.m_prefabs.Add(gameObject);
        // The key is the name's stable hash, which GetPrefab looks up, so a later prefab with the
        // same name replaces the earlier one here.
        zNetScene.m_namedPrefabs[gameObject.name.GetStableHashCode()] = gameObject;
    }
}
