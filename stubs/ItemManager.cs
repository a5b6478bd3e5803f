// Working replacement for the ItemManager library (not served here), with only the members VBBuild uses.
// A prefab is loaded from the calling assembly's resource "<assembly name>.<folderName>.<assetBundleFileName>";
// Harmony postfixes register the items and prefabs when the game builds its ZNetScene and ObjectDB.
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace ItemManager
{
    public enum Configurability
    {
        Disabled
    }

    public class Item
    {
        public Configurability Configurable;

        public Item(string assetBundleFileName, string prefabName, string folderName = "assets")
        {
            GameObject prefab = PrefabManager.LoadPrefab(Assembly.GetCallingAssembly(), assetBundleFileName, prefabName, folderName);
            // The prefab gets its ItemDrop here because this stub's asset bundle returns blank
            // GameObjects; ItemManager itself uses the ItemDrop that the bundled prefab already
            // has.
            prefab.AddComponent<ItemDrop>();
            PrefabManager.ZNetScenePrefabs.Add(prefab);
            PrefabManager.ObjectDBItems.Add(prefab);
        }
    }

    public static class PrefabManager
    {
        internal static readonly List<GameObject> ZNetScenePrefabs = new();
        internal static readonly List<GameObject> ObjectDBItems = new();
        private static readonly Dictionary<string, AssetBundle> Bundles = new();

        static PrefabManager()
        {
            Harmony harmony = new("org.bepinex.helpers.ItemManager");
            harmony.Patch(AccessTools.Method(typeof(ZNetScene), "Awake"),
                postfix: new HarmonyMethod(AccessTools.Method(typeof(PrefabManager), nameof(AddToZNetScene))));
            harmony.Patch(AccessTools.Method(typeof(ObjectDB), "Awake"),
                postfix: new HarmonyMethod(AccessTools.Method(typeof(PrefabManager), nameof(AddToObjectDB))));
        }

        public static GameObject RegisterPrefab(string assetBundleFileName, string prefabName, string folderName = "assets")
        {
            GameObject prefab = LoadPrefab(Assembly.GetCallingAssembly(), assetBundleFileName, prefabName, folderName);
            ZNetScenePrefabs.Add(prefab);
            return prefab;
        }

        internal static GameObject LoadPrefab(Assembly assembly, string assetBundleFileName, string prefabName, string folderName)
        {
            string resource = $"{assembly.GetName().Name}.{folderName}.{assetBundleFileName}";
            if (!Bundles.TryGetValue(resource, out AssetBundle bundle))
                Bundles[resource] = bundle = AssetBundle.LoadFromStream(assembly.GetManifestResourceStream(resource));
            return bundle.LoadAsset<GameObject>(prefabName);
        }

        private static void AddToZNetScene(ZNetScene __instance) => __instance.m_prefabs.AddRange(ZNetScenePrefabs);

        private static void AddToObjectDB(ObjectDB __instance) => __instance.m_items.AddRange(ObjectDBItems);
    }
}
