// The host, in the place of BepInEx and Valheim: loads the plugin as BepInEx's chainloader does, starts a
// world as the game does, and prints what the mod did to it.
using System;
using System.IO;
using System.Linq;
using BepInEx;
using UnityEngine;

/// <summary>
/// Runs in a fixed order. The plugin is created before StartWorld, so any Harmony postfix on
/// ZNetScene.Awake or ObjectDB.Awake is already in place when StartWorld activates them. The
/// printouts then read what was added or changed.
/// </summary>
public static class Host
{
    // The vanilla items that the mod's piece costs name.
    private static readonly string[] VanillaItems =
    {
        "Wood", "YggdrasilWood", "Copper", "CopperScrap", "Iron", "Resin", "BlackMarble", "FlametalOre",
        "MechanicalSpring", "BoneFragments", "TrophySGolem", "Wisp", "Chain", "LoxPelt", "WolfPelt", "JuteBlue"
    };

    public static void Main(string[] args)
    {
        BuildVB.BuildVB plugin = LoadPlugin(args.Length > 0 ? args[0] : "BepInEx/config");
        StartWorld();

        // StartWorld gives the Hammer an empty PieceTable, so each piece counted here was added
        // after ObjectDB woke, as PieceManager's postfix does.
        PieceTable hammer = ObjectDB.instance.GetItemPrefab("Hammer").GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces;
        Console.WriteLine($"Hammer build table: {hammer.m_pieces.Count} pieces");
        foreach (Piece piece in hammer.m_pieces.Select(p => p.GetComponent<Piece>()))
            Console.WriteLine($"  {piece.gameObject.name}: {piece.m_category} at {piece.m_craftingStation.gameObject.name}; " +
                              string.Join(", ", piece.m_resources.Select(r => $"{r.m_resItem.gameObject.name} x{r.m_amount}")));

        foreach (string item in new[] { "vb_elder_ice", "vb_leaf" })
            Console.WriteLine($"Item {item}: {(ObjectDB.instance.GetItemPrefab(item) != null ? "in ObjectDB" : "missing")}");
        // The three station prefabs from StartWorld don't start with sfx_ or vfx_, so only prefabs
        // added by others are counted.
        string[] effects = ZNetScene.instance.m_prefabs.Select(p => p.name).Where(n => n.StartsWith("sfx_") || n.StartsWith("vfx_")).ToArray();
        Console.WriteLine($"Effect prefabs in ZNetScene: {effects.Length}: {string.Join(", ", effects)}");

        foreach (string rock in new[] { "ice_rock1_frac", "rock4_coast_frac" })
            Console.WriteLine($"{rock}: {Describe(Spawn<MineRock5>(rock, r => r.m_dropItems))}");
        foreach (string bush in new[] { "Bush01", "Bush01_heath", "Bush02_en", "Beech_small1", "Beech_small2", "shrub_2" })
            Console.WriteLine($"{bush}: {Describe(Spawn<DropOnDestroyed>(bush, b => b.m_dropWhenDestroyed))}");

        GC.Collect(); // as a running game does, now and then
        Console.WriteLine($"The game runs: edit {Path.Combine(Paths.ConfigPath, "vbbuild.cfg")}, then press Enter to quit");
        Console.ReadLine();
        // Bind returns the plugin's own bool entry if the plugin bound this section and key, with
        // its current value; the default true applies only when the key is neither bound nor in
        // the file.
        Console.WriteLine($"Lock Configuration = {plugin.Config.Bind("1 - General", "Lock Configuration", true).Value.ToString().ToLowerInvariant()}");
        plugin.OnDestroy(); // as Unity does at quit
    }

    public static BuildVB.BuildVB LoadPlugin(string configPath)
    {
        // This must come before AddComponent, whose new T runs the BaseUnityPlugin constructor,
        // which builds the .cfg path from Paths.ConfigPath and the plugin's GUID.
        Paths.ConfigPath = Path.GetFullPath(configPath);
        return new GameObject("BepInEx_Manager").AddComponent<BuildVB.BuildVB>();
    }

    public static void StartWorld()
    {
        // The GameObject stays inactive while the stations are added, so they are in m_prefabs
        // when ZNetScene.Awake and its postfixes run. PieceManager's ObjectDB postfix later looks
        // them up through ZNetScene.instance, so this scene must wake before ObjectDB.
        GameObject netScene = new("_NetScene");
        netScene.SetActive(false);
        ZNetScene scene = netScene.AddComponent<ZNetScene>();
        foreach (string station in new[] { "piece_workbench", "piece_stonecutter", "blackforge" })
            scene.m_prefabs.Add(Prefab<CraftingStation>(station).gameObject);
        netScene.SetActive(true);

        GameObject gameMain = new("_GameMain");
        // This one is likewise inactive, so the vanilla items and the Hammer with its table are in
        // m_items when ObjectDB.Awake and its postfixes run.
        gameMain.SetActive(false);
        ObjectDB objectDB = gameMain.AddComponent<ObjectDB>();
        objectDB.m_items.AddRange(VanillaItems.Select(item => Prefab<ItemDrop>(item).gameObject));
        ItemDrop hammer = Prefab<ItemDrop>("Hammer");
        hammer.m_itemData.m_shared.m_buildPieces = Prefab<PieceTable>("_HammerPieceTable");
        objectDB.m_items.Add(hammer.gameObject);
        gameMain.SetActive(true);
    }

    // Spawns a rock or bush as the game does: a clone of its prefab, whose drop table here is the same for all.
    public static DropTable Spawn<T>(string prefabName, Func<T, DropTable> dropTable) where T : MonoBehaviour, new()
    {
        GameObject spawned = new(prefabName + "(Clone)");
        // The object is inactive while the table is filled, so the component's Awake and Start run
        // only at SetActive(true), and they see the Wood entry, drop count and chance.
        spawned.SetActive(false);
        DropTable drops = dropTable(spawned.AddComponent<T>());
        drops.m_drops.Add(new DropTable.DropData { m_item = ObjectDB.instance.GetItemPrefab("Wood"), m_stackMin = 1, m_stackMax = 2, m_weight = 1f });
        drops.m_dropMax = 2;
        drops.m_dropChance = 0.5f;
        spawned.SetActive(true);
        return drops;
    }

    /// <summary>
    /// An unchanged spawn prints "drops 1-2 at chance 0.5: Wood x1-2 weight 1" where the decimal
    /// mark is a dot; m_dropMin keeps its default of 1.
    /// </summary>
    public static string Describe(DropTable table) =>
        $"drops {table.m_dropMin}-{table.m_dropMax} at chance {table.m_dropChance}: " +
        string.Join(", ", table.m_drops.Select(d => $"{d.m_item.name} x{d.m_stackMin}-{d.m_stackMax} weight {d.m_weight}"));

    private static T Prefab<T>(string name) where T : MonoBehaviour, new() => new GameObject(name).AddComponent<T>();
}
