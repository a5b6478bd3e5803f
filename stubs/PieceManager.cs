// Working replacement for the PieceManager library (not served here), with only the members VBBuild uses.
// A piece's prefab is loaded as ItemManager loads one; Harmony postfixes add the pieces to ZNetScene, and once
// ObjectDB (and so every item) is there, give each its costs, category and crafting station and put it in the
// Hammer's build table.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;

namespace PieceManager
{
    public enum BuildPieceCategory
    {
        Misc,
        Crafting,
        Building,
        Furniture
    }

    public enum CraftingTable
    {
        Workbench,
        StoneCutter,
        BlackForge
    }

    public class BuildPiece
    {
        private static readonly List<BuildPiece> Pieces = new();
        private static readonly ManualLogSource Log = BepInEx.Logging.Logger.CreateLogSource("PieceManager");

        private readonly GameObject _prefab;
        public readonly RequiredResourcesList RequiredItems = new();
        public readonly List<BuildPieceCategory> Category = new();
        public readonly CraftingStationList Crafting = new();
        /// <summary>
        /// This stub stores the value but never reads it, so AdminOnly changes nothing here, while
        /// PieceManager applies it to the piece.
        /// </summary>
        public SpecialProperties SpecialProperties;

        static BuildPiece()
        {
            Harmony harmony = new("org.bepinex.helpers.PieceManager");
            harmony.Patch(AccessTools.Method(typeof(ZNetScene), "Awake"),
                postfix: new HarmonyMethod(AccessTools.Method(typeof(BuildPiece), nameof(AddToZNetScene))));
            harmony.Patch(AccessTools.Method(typeof(ObjectDB), "Awake"),
                postfix: new HarmonyMethod(AccessTools.Method(typeof(BuildPiece), nameof(AddToHammer)), Priority.Last));
        }

        public BuildPiece(string assetBundleFileName, string prefabName, string folderName = "assets")
        {
            _prefab = ItemManager.PrefabManager.LoadPrefab(Assembly.GetCallingAssembly(), assetBundleFileName, prefabName, folderName);
            _prefab.AddComponent<Piece>();
            Pieces.Add(this);
        }

        private static void AddToZNetScene(ZNetScene __instance) => __instance.m_prefabs.AddRange(Pieces.Select(p => p._prefab));

        private static void AddToHammer(ObjectDB __instance)
        {
            // Every piece goes into the Hammer's table here, while PieceManager lets a piece name
            // the tools that build it.
            PieceTable hammer = __instance.GetItemPrefab("Hammer").GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces;
            foreach (BuildPiece buildPiece in Pieces)
            {
                Piece piece = buildPiece._prefab.GetComponent<Piece>();
                piece.m_resources = buildPiece.RequiredItems.Requirements
                    .Select(r => buildPiece.Resolve(r, __instance)).Where(r => r.m_resItem != null).ToArray();
                piece.m_category = (Piece.PieceCategory)buildPiece.Category.FirstOrDefault();
                piece.m_craftingStation = ZNetScene.instance.GetPrefab(StationPrefabs[buildPiece.Crafting.Station])
                    .GetComponent<CraftingStation>();
                hammer.m_pieces.Add(buildPiece._prefab);
            }
        }

        private static readonly Dictionary<CraftingTable, string> StationPrefabs = new()
        {
            [CraftingTable.Workbench] = "piece_workbench",
            [CraftingTable.StoneCutter] = "piece_stonecutter",
            [CraftingTable.BlackForge] = "blackforge"
        };

        private Piece.Requirement Resolve(Requirement requirement, ObjectDB objectDB)
        {
            ItemDrop item = objectDB.GetItemPrefab(requirement.ItemName)?.GetComponent<ItemDrop>();
            if (item == null) Log.LogError($"{_prefab.name}: required item {requirement.ItemName} is not in ObjectDB");
            return new Piece.Requirement { m_resItem = item, m_amount = requirement.Amount, m_recover = requirement.Recover };
        }
    }

    public struct Requirement
    {
        public string ItemName;
        public int Amount;
        public bool Recover;
    }

    public class RequiredResourcesList
    {
        public readonly List<Requirement> Requirements = new();

        public void Add(string itemName, int amount, bool recover) =>
            Requirements.Add(new Requirement { ItemName = itemName, Amount = amount, Recover = recover });
    }

    public class CraftingStationList
    {
        public CraftingTable Station;

        public void Set(CraftingTable table) => Station = table;
    }

    public struct SpecialProperties
    {
        public bool AdminOnly;
    }
}
