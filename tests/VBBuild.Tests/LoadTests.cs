/*
 * Checks what the plugin registers at load: the Hammer's piece table, its items and effect
 * prefabs, the locking entry in the config file, and logging through its own source. Each test
 * reads Game.Plugin first so that Game's static constructor has loaded the plugin and started the
 * world.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadTests
{
    /// <summary>
    /// Renders a requirement as item name and amount, for example "Copper x6", so that costs
    /// compare as plain strings.
    /// </summary>
    private static string Cost(Piece.Requirement requirement) => $"{requirement.m_resItem.gameObject.name} x{requirement.m_amount}";

    [Fact]
    public void HammerTableHoldsEveryPieceWithItsCostsCategoryAndStation()
    {
        _ = Game.Plugin;
        Piece[] pieces = ObjectDB.instance.GetItemPrefab("Hammer").GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces
            .m_pieces.Select(p => p.GetComponent<Piece>()).ToArray();

        // The table holds exactly 81 pieces, and every one of them needs at least one resource and
        // a crafting station.
        Assert.Equal(81, pieces.Length);
        Assert.All(pieces, piece =>
        {
            Assert.NotEmpty(piece.m_resources);
            Assert.NotNull(piece.m_craftingStation);
        });
        Piece chest = pieces.Single(p => p.gameObject.name == "vb_dvergr_chest");
        Assert.Equal(Piece.PieceCategory.Furniture, chest.m_category);
        Assert.Equal("blackforge", chest.m_craftingStation.gameObject.name);
        Assert.Equal(new[] { "YggdrasilWood x10", "Copper x6" }, chest.m_resources.Select(Cost));
        Piece column = pieces.Single(p => p.gameObject.name == "vb_deep_column");
        // The column's only cost must be the registered vb_elder_ice ItemDrop instance itself.
        Assert.Same(ObjectDB.instance.GetItemPrefab("vb_elder_ice").GetComponent<ItemDrop>(), column.m_resources.Single().m_resItem);
    }

    [Fact]
    public void ItemsAndEffectsAreRegistered()
    {
        _ = Game.Plugin;
        Assert.NotNull(ObjectDB.instance.GetItemPrefab("vb_elder_ice").GetComponent<ItemDrop>());
        Assert.NotNull(ObjectDB.instance.GetItemPrefab("vb_leaf").GetComponent<ItemDrop>());
        // Names are made distinct first, so a prefab registered twice counts once toward the 34
        // sfx_ and vfx_ effects.
        Assert.Equal(34, ZNetScene.instance.m_prefabs.Select(p => p.name).Distinct()
            .Count(name => name.StartsWith("sfx_") || name.StartsWith("vfx_")));
        Assert.NotNull(ZNetScene.instance.GetPrefab("vfx_DeepHit"));
    }

    [Fact]
    public void ConfigFileHoldsTheSyncedLockEntry()
    {
        _ = Game.Plugin;
        // The "[Synced with Server]" mark must end the description line directly above the entry.
        Assert.Matches(@"\[1 - General\]\s+## .*\[Synced with Server\]\r?\nLock Configuration = true", File.ReadAllText(Game.ConfigFile));
    }

    [Fact]
    public void DebugAndDebugErrorWriteThroughThePluginsLogSource()
    {
        string output = Game.Console(() =>
        {
            Game.Plugin.Debug("placed");
            Game.Plugin.DebugError("broken");
        });

        // Each line is the level padded inside brackets, then the source name "VBBuild", then the
        // message, and each call ends with its own newline.
        Assert.Equal($"[Info   :   VBBuild] placed{Environment.NewLine}[Error  :   VBBuild] broken{Environment.NewLine}", output);
    }
}
