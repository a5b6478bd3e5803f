/*
 * Sets up a Valheim BepInEx plugin. It adds two crafting materials and several dozen build pieces,
 * registers sound and visual effect prefabs, and patches two game components so that certain ice
 * rocks, bushes and small beeches drop the new materials. Awake does all the setup in a fixed
 * order: store the instance, load localization, create the server-synced lock entry, declare items
 * and pieces, register effects, hand the lock entry to ServerSync, apply Harmony patches, then
 * start a file watcher. Each config entry is bound through BepInEx and registered with one shared
 * static ConfigSync, and the watcher reloads the config whenever its file changes. The nested
 * patch classes fetch the new items from ObjectDB by prefab name, so those strings must stay
 * identical to the ones in the item declarations.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using LocalizationManager;
using ServerSync;
using ItemManager;
using BepInEx.Logging;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Logger = UnityEngine.Logger;
using CraftingTable = PieceManager.CraftingTable;
using PieceManager;
using System.IO;
using static PieceManager.BuildPieceCategory;


namespace BuildVB
{
    /// <summary>
    /// BepInEx identifies the plugin by the GUID in this attribute and names its default config
    /// file after it. Changing ModGUID therefore also changes which .cfg file holds the settings.
    /// </summary>
    [BepInPlugin(ModGUID, ModName, ModVersion)]

    public class BuildVB : BaseUnityPlugin
    {
        /// <summary>
        /// Display name used for the dedicated log source and for ConfigSync's DisplayName.
        /// </summary>
        private const string ModName = "VBBuild";
        /// <summary>
        /// Used as both CurrentVersion and MinimumRequiredVersion of ConfigSync, so the reported
        /// and required versions always change together when this string changes.
        /// </summary>
        private const string ModVersion = "0.1.0";
        /// <summary>
        /// One string serves as the Harmony id, the ServerSync id, the config file base name and
        /// the first argument of every Item, BuildPiece and RegisterPrefab call, so changing it
        /// affects all of them at once.
        /// </summary>
        private const string ModGUID = "vbbuild";

        #region [Declarations]
        /// <summary>
        /// Matches the name BepInEx gives this plugin's own config (GUID plus .cfg), which lets the
        /// watcher below react to edits of exactly the file that Config reads.
        /// </summary>
        private static readonly string ConfigFileName = ModGUID + ".cfg";

        /// <summary>
        /// Assigned at the very start of Awake and null before that, so nothing should read it
        /// before the plugin has woken.
        /// </summary>
        internal static BuildVB _self;
        /// <summary>
        /// Separate named log source, used by the config reload handler. Debug and DebugError write
        /// to the inherited plugin Logger instead, so their messages appear under a different
        /// source name.
        /// </summary>
        public static readonly ManualLogSource
            VBBuildLogger = BepInEx.Logging.Logger.CreateLogSource(ModName);

        /// <summary>
        /// Harmony instance keyed by ModGUID; Awake's PatchAll attaches the nested patch classes
        /// through it.
        /// </summary>
        private readonly Harmony _harmony = new(ModGUID);

        /// <summary>
        /// Built from the same ConfigPath and file name the watcher monitors. ReadConfigValues
        /// checks it before reloading, so a missing file is skipped instead of reloaded.
        /// </summary>
        private static readonly string ConfigFileFullPath = BepInEx.Paths.ConfigPath + Path.DirectorySeparatorChar + ConfigFileName;
        /// <summary>
        /// Follows the tag convention that BepInEx's ConfigurationManager reads: a null Browsable
        /// keeps the default visibility, while false hides an entry that carries an instance of
        /// this class as a tag.
        /// </summary>
        private class ConfigurationManagerAttributes
        {
            public bool? Browsable = false;
        }

        #endregion
        //Код плагина
        public void Awake()
        {
            // Unity calls Awake once when the plugin object is created, and every registration
            // below happens in this single call. The instance is stored before anything else, so
            // later code can reach the plugin through _self.
            _self = this;
            // Loads the plugin's translations through LocalizationManager. The lock entry created
            // next uses the default synchronizedSetting of true, but it is only handed to
            // ConfigSync as the locking entry near the end of Awake.
            Localizer.Load();


            //config sync
            _serverConfigLocked = config("1 - General", "Lock Configuration", true,
                                "Если включено, конфигурация заблокирована и может быть изменена только администраторами сервера.");


            //Предметы
                     //Креп колонны//
            ItemManager.Item ice = new ItemManager.Item(ModGUID, "vb_elder_ice", "assets");
            // Turns off ItemManager's per-item config for the ice material, and no recipe for it
            // is added here. The black-forge and magetable second extensions and every deep piece
            // below use it as an ingredient through the string vb_elder_ice, and the MineRock
            // patch adds it to a rock's drop table.
            ice.Configurable = ItemManager.Configurability.Disabled;

            // The leaf material is declared the same way. The eight vb_leaf_roof pieces each cost
            // two of it plus two Wood, and the TreeSmall patch makes matching bushes and small
            // beeches drop it.
            ItemManager.Item leaf = new ItemManager.Item(ModGUID, "vb_leaf", "assets");
            leaf.Configurable = ItemManager.Configurability.Disabled;


            //Кузнь гномов под чернокузней
            PieceManager.BuildPiece Dvergr_Furnance = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_fermentbarrel", "assets");
            // Every piece follows the same steps: list its ingredients, pick a hammer category,
            // set AdminOnly to false so ordinary players can build it, and name the station that
            // must be nearby. The third argument true on each ingredient is passed for every cost
            // in Awake; in PieceManager it marks the resource as returned when the piece is torn
            // down. This piece loads the vb_dvergr_fermentbarrel prefab, whatever its variable is
            // called.
            Dvergr_Furnance.RequiredItems.Add("YggdrasilWood", 25, true);
            Dvergr_Furnance.RequiredItems.Add("Copper", 5, true);
            Dvergr_Furnance.RequiredItems.Add("Resin", 10, true);
            // The category decides which hammer tab lists the piece. Crafting holds this barrel
            // and the four station extensions below.
            Dvergr_Furnance.Category.Add(BuildPieceCategory.Crafting);
            Dvergr_Furnance.SpecialProperties.AdminOnly = false;
            // BlackForge means the player must be within range of a black forge to place the
            // piece. Other pieces below pass Workbench or StoneCutter to the same call.
            Dvergr_Furnance.Crafting.Set(CraftingTable.BlackForge); 

            // The first black-forge extension costs a MechanicalSpring, 10 BlackMarble, 4
            // FlametalOre and 4 CopperScrap. The second one replaces the spring, marble and ore
            // with 5 vb_elder_ice and 10 BoneFragments and keeps the 4 CopperScrap.
            PieceManager.BuildPiece blackforge_ext1 = new PieceManager.BuildPiece(ModGUID, "vb_blackforge_ext1", "assets");
            blackforge_ext1.RequiredItems.Add("MechanicalSpring", 1, true);
            blackforge_ext1.RequiredItems.Add("BlackMarble", 10, true);
            blackforge_ext1.RequiredItems.Add("FlametalOre", 4, true);
            blackforge_ext1.RequiredItems.Add("CopperScrap", 4, true);
            blackforge_ext1.Category.Add(BuildPieceCategory.Crafting);
            blackforge_ext1.SpecialProperties.AdminOnly = false;
            blackforge_ext1.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece blackforge_ext2 = new PieceManager.BuildPiece(ModGUID, "vb_blackforge_ext2", "assets");
            // The first use of the mod's own ice item as an ingredient; it only resolves if the
            // ice Item declared at the top of Awake keeps the prefab name vb_elder_ice.
            blackforge_ext2.RequiredItems.Add("vb_elder_ice", 5, true);
            blackforge_ext2.RequiredItems.Add("BoneFragments", 10, true);
            blackforge_ext2.RequiredItems.Add("CopperScrap", 4, true);
            blackforge_ext2.Category.Add(BuildPieceCategory.Crafting);
            blackforge_ext2.SpecialProperties.AdminOnly = false;
            blackforge_ext2.Crafting.Set(CraftingTable.BlackForge);

            // Both magetable extensions are placed near the black forge. The first costs 10
            // BlackMarble and 4 FlametalOre; the second costs 5 ice, 5 marble and one
            // TrophySGolem.
            PieceManager.BuildPiece artisanstation_ext1 = new PieceManager.BuildPiece(ModGUID, "vb_magetable_ext1", "assets");
            artisanstation_ext1.RequiredItems.Add("BlackMarble", 10, true);
            artisanstation_ext1.RequiredItems.Add("FlametalOre", 4, true);
            artisanstation_ext1.Category.Add(BuildPieceCategory.Crafting);
            artisanstation_ext1.SpecialProperties.AdminOnly = false;
            artisanstation_ext1.Crafting.Set(CraftingTable.BlackForge);


            PieceManager.BuildPiece artisanstation_ext2 = new PieceManager.BuildPiece(ModGUID, "vb_magetable_ext2", "assets");
            artisanstation_ext2.RequiredItems.Add("vb_elder_ice", 5, true);
            artisanstation_ext2.RequiredItems.Add("BlackMarble", 5, true);
            artisanstation_ext2.RequiredItems.Add("TrophySGolem", 1, true);
            artisanstation_ext2.Category.Add(BuildPieceCategory.Crafting);
            artisanstation_ext2.SpecialProperties.AdminOnly = false;
            artisanstation_ext2.Crafting.Set(CraftingTable.BlackForge);


            // Among the dvergr wood pieces, those paid in YggdrasilWood alone (support 12, beam 4,
            // wall01 3) are placed at the workbench, while the pole and vb_dvergr_wood_wall, which
            // also need Copper, require the black forge.
            PieceManager.BuildPiece wood_detail4 = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_wood_support", "assets");
            wood_detail4.RequiredItems.Add("YggdrasilWood", 12, true);
            wood_detail4.Category.Add(BuildPieceCategory.Building);
            wood_detail4.SpecialProperties.AdminOnly = false;
            wood_detail4.Crafting.Set(CraftingTable.Workbench);


            PieceManager.BuildPiece column_seg1 = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_pole", "assets");
            column_seg1.RequiredItems.Add("YggdrasilWood", 2, true);
            column_seg1.RequiredItems.Add("Copper", 1, true);
            column_seg1.Category.Add(BuildPieceCategory.Building);
            column_seg1.SpecialProperties.AdminOnly = false;
            column_seg1.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece wood_beam = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_wood_beam", "assets");
            wood_beam.RequiredItems.Add("YggdrasilWood", 4, true);
            wood_beam.Category.Add(BuildPieceCategory.Building);
            wood_beam.SpecialProperties.AdminOnly = false;
            wood_beam.Crafting.Set(CraftingTable.Workbench);

            // The variable wall01 builds vb_dvergr_wood_wall01, wall02 builds vb_dvergr_wood_wall,
            // and wall03 and wall04 further down build vb_dvergr_wood_wall02 and
            // vb_dvergr_wood_wall03. When editing a cost, go by the prefab string, not the
            // variable number.
            PieceManager.BuildPiece wall01 = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_wood_wall01", "assets");
            wall01.RequiredItems.Add("YggdrasilWood", 3, true);
            wall01.Category.Add(BuildPieceCategory.Building);
            wall01.SpecialProperties.AdminOnly = false;
            wall01.Crafting.Set(CraftingTable.Workbench);

            PieceManager.BuildPiece wall02 = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_wood_wall", "assets");
            wall02.RequiredItems.Add("YggdrasilWood", 2, true);
            wall02.RequiredItems.Add("Copper", 1, true);
            wall02.Category.Add(BuildPieceCategory.Building);
            wall02.SpecialProperties.AdminOnly = false;
            wall02.Crafting.Set(CraftingTable.BlackForge);

            // Black-marble tiles are placed at the stone cutter and priced in BlackMarble: floors
            // cost 4 for 2x2 and 2 for 1x1, and walls cost 6 for 2x4, 4 for 2x2 and 2 for 1x1.
            PieceManager.BuildPiece Marbleable = new PieceManager.BuildPiece(ModGUID, "vb_blackmarble_tile_floor_2x2", "assets");
            Marbleable.RequiredItems.Add("BlackMarble", 4, true);
            Marbleable.Category.Add(BuildPieceCategory.Building);
            Marbleable.SpecialProperties.AdminOnly = false;
            Marbleable.Crafting.Set(CraftingTable.StoneCutter);

            PieceManager.BuildPiece Marbleable2 = new PieceManager.BuildPiece(ModGUID, "vb_blackmarble_tile_floor_1x1", "assets");
            Marbleable2.RequiredItems.Add("BlackMarble", 2, true);
            Marbleable2.Category.Add(BuildPieceCategory.Building);
            Marbleable2.SpecialProperties.AdminOnly = false;
            Marbleable2.Crafting.Set(CraftingTable.StoneCutter);

            PieceManager.BuildPiece blackmarble_tile_wall1 = new PieceManager.BuildPiece(ModGUID, "vb_blackmarble_tile_wall_2x4", "assets");
            blackmarble_tile_wall1.RequiredItems.Add("BlackMarble", 6, true);
            blackmarble_tile_wall1.Category.Add(BuildPieceCategory.Building);
            blackmarble_tile_wall1.SpecialProperties.AdminOnly = false;
            blackmarble_tile_wall1.Crafting.Set(CraftingTable.StoneCutter);

            PieceManager.BuildPiece blackmarble_tile_wall2 = new PieceManager.BuildPiece(ModGUID, "vb_blackmarble_tile_wall_2x2", "assets");
            blackmarble_tile_wall2.RequiredItems.Add("BlackMarble", 4, true);
            blackmarble_tile_wall2.Category.Add(BuildPieceCategory.Building);
            blackmarble_tile_wall2.SpecialProperties.AdminOnly = false;
            blackmarble_tile_wall2.Crafting.Set(CraftingTable.StoneCutter);

            PieceManager.BuildPiece blackmarble_tile_wall3 = new PieceManager.BuildPiece(ModGUID, "vb_blackmarble_tile_wall_1x1", "assets");
            blackmarble_tile_wall3.RequiredItems.Add("BlackMarble", 2, true);
            blackmarble_tile_wall3.Category.Add(BuildPieceCategory.Building);
            blackmarble_tile_wall3.SpecialProperties.AdminOnly = false;
            blackmarble_tile_wall3.Crafting.Set(CraftingTable.StoneCutter);


            // The enforced 2x2 block costs twice the plain 2x2 floor's marble (8 against 4) plus 2
            // Copper, and is placed at the black forge rather than the stone cutter.
            PieceManager.BuildPiece Marbleable3 = new PieceManager.BuildPiece(ModGUID, "vb_blackmarble_2x2_enforced", "assets");
            Marbleable3.RequiredItems.Add("BlackMarble", 8, true);
            Marbleable3.RequiredItems.Add("Copper", 2, true);
            Marbleable3.Category.Add(BuildPieceCategory.Building);
            Marbleable3.SpecialProperties.AdminOnly = false;
            Marbleable3.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece slidingwalldoor_dvergr =
                new PieceManager.BuildPiece(ModGUID, "vb_dvergr_slidingdoor", "assets");
            // The two sliding doors differ in material and station: the copper-scrap one (12) is
            // placed at the black forge, and the marble secret door (20 BlackMarble) at the stone
            // cutter.
            slidingwalldoor_dvergr.RequiredItems.Add("CopperScrap", 12, true);
            slidingwalldoor_dvergr.Category.Add(BuildPieceCategory.Building);
            slidingwalldoor_dvergr.SpecialProperties.AdminOnly = false;
            slidingwalldoor_dvergr.Crafting.Set(CraftingTable.BlackForge);


            PieceManager.BuildPiece slidingwalldoor_black
                = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_secretdoor", "assets");
            slidingwalldoor_black.RequiredItems.Add("BlackMarble", 20, true);
            slidingwalldoor_black.Category.Add(BuildPieceCategory.Building);
            slidingwalldoor_black.SpecialProperties.AdminOnly = false;
            slidingwalldoor_black.Crafting.Set(CraftingTable.StoneCutter);


            // Creep blocks cost 2 BlackMarble for each unit of their first two dimensions: 4x1x1
            // gives 4*1*2 = 8 and 4x2x1 gives 4*2*2 = 16.
            PieceManager.BuildPiece black_floor1 = new PieceManager.BuildPiece(ModGUID, "vb_blackmarble_creep_4x1x1", "assets");
            black_floor1.RequiredItems.Add("BlackMarble", 8, true);
            black_floor1.Category.Add(BuildPieceCategory.Building);
            black_floor1.SpecialProperties.AdminOnly = false;
            black_floor1.Crafting.Set(CraftingTable.StoneCutter);

            PieceManager.BuildPiece black_floor2 = new PieceManager.BuildPiece(ModGUID, "vb_blackmarble_creep_4x2x1", "assets");
            black_floor2.RequiredItems.Add("BlackMarble", 16, true);
            black_floor2.Category.Add(BuildPieceCategory.Building);
            black_floor2.SpecialProperties.AdminOnly = false;
            black_floor2.Crafting.Set(CraftingTable.StoneCutter);

            // The black_trap variables build the 1x2 slope and its inverted twin, 2 BlackMarble
            // each at the stone cutter.
            PieceManager.BuildPiece black_trap1 = new PieceManager.BuildPiece(ModGUID, "vb_blackmarble_slope_1x2", "assets");
            black_trap1.RequiredItems.Add("BlackMarble", 2, true);
            black_trap1.Category.Add(BuildPieceCategory.Building);
            black_trap1.SpecialProperties.AdminOnly = false;
            black_trap1.Crafting.Set(CraftingTable.StoneCutter);

            PieceManager.BuildPiece black_trap2 = new PieceManager.BuildPiece(ModGUID, "vb_blackmarble_slope_inverted_1x2", "assets");
            black_trap2.RequiredItems.Add("BlackMarble", 2, true);
            black_trap2.Category.Add(BuildPieceCategory.Building);
            black_trap2.SpecialProperties.AdminOnly = false;
            black_trap2.Crafting.Set(CraftingTable.StoneCutter);

            // vb_dvergr_wood_wall02 needs only 4 YggdrasilWood. vb_dvergr_wood_wall03 adds 1
            // CopperScrap and is still placed at the workbench, while the Copper-priced
            // vb_dvergr_wood_wall needs the black forge.
            PieceManager.BuildPiece wall03 = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_wood_wall02", "assets");
            wall03.RequiredItems.Add("YggdrasilWood", 4, true);
            wall03.Category.Add(BuildPieceCategory.Building);
            wall03.SpecialProperties.AdminOnly = false;
            wall03.Crafting.Set(CraftingTable.Workbench);

            PieceManager.BuildPiece wall04 = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_wood_wall03", "assets");
            wall04.RequiredItems.Add("YggdrasilWood", 4, true);
            wall04.RequiredItems.Add("CopperScrap", 1, true);
            wall04.Category.Add(BuildPieceCategory.Building);
            wall04.SpecialProperties.AdminOnly = false;
            wall04.Crafting.Set(CraftingTable.Workbench);

            //Марбл
            PieceManager.BuildPiece marblestair1_2 = new PieceManager.BuildPiece(ModGUID, "vb_blackmarble_stair_corner", "assets");
            // The right and left marble stair corners cost the same 8 BlackMarble at the stone
            // cutter. The deep stair corners further down also cost 8, but in ice.
            marblestair1_2.RequiredItems.Add("BlackMarble", 8, true);
            marblestair1_2.Category.Add(BuildPieceCategory.Building);
            marblestair1_2.SpecialProperties.AdminOnly = false;
            marblestair1_2.Crafting.Set(CraftingTable.StoneCutter);

            PieceManager.BuildPiece marblestair1_3 = new PieceManager.BuildPiece(ModGUID, "vb_blackmarble_stair_corner_left", "assets");
            marblestair1_3.RequiredItems.Add("BlackMarble", 8, true);
            marblestair1_3.Category.Add(BuildPieceCategory.Building);
            marblestair1_3.SpecialProperties.AdminOnly = false;
            marblestair1_3.Crafting.Set(CraftingTable.StoneCutter);

            PieceManager.BuildPiece demisterbroken
                = new PieceManager.BuildPiece(ModGUID, "vb_dverger_demister_broken", "assets");
            // The broken demister costs 5 Iron alone, and the large and small demisters each add
            // one Wisp. All three are Furniture placed at the black forge.
            demisterbroken.RequiredItems.Add("Iron", 5, true);
            // Furniture starts here. Every Furniture piece in Awake is placed at the black forge
            // except the marble treasure chest (stone cutter) and the wooden crate (workbench).
            demisterbroken.Category.Add(BuildPieceCategory.Furniture);
            demisterbroken.SpecialProperties.AdminOnly = false;
            demisterbroken.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece demisterlarge
                = new PieceManager.BuildPiece(ModGUID, "vb_dverger_demister_large", "assets");
            demisterlarge.RequiredItems.Add("Iron", 5, true);
            demisterlarge.RequiredItems.Add("Wisp", 1, true);
            demisterlarge.Category.Add(BuildPieceCategory.Furniture);
            demisterlarge.SpecialProperties.AdminOnly = false;
            demisterlarge.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece demistersmall
                = new PieceManager.BuildPiece(ModGUID, "vb_dverger_demister", "assets");
            demistersmall.RequiredItems.Add("Iron", 5, true);
            demistersmall.RequiredItems.Add("Wisp", 1, true);
            demistersmall.Category.Add(BuildPieceCategory.Furniture);
            demistersmall.SpecialProperties.AdminOnly = false;
            demistersmall.Crafting.Set(CraftingTable.BlackForge);

            // The crane is the only piece needing YggdrasilWood, Chain and Iron together (18, 2
            // and 2). The hook below takes the same 2 Chain and 2 Iron without the wood.
            PieceManager.BuildPiece dwergrdcrane = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_wood_crane", "assets");
            dwergrdcrane.RequiredItems.Add("YggdrasilWood", 18, true);
            dwergrdcrane.RequiredItems.Add("Chain", 2, true);
            dwergrdcrane.RequiredItems.Add("Iron", 2, true);
            dwergrdcrane.Category.Add(BuildPieceCategory.Furniture);
            dwergrdcrane.SpecialProperties.AdminOnly = false;
            dwergrdcrane.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece hook = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_hooknchain", "assets");
            hook.RequiredItems.Add("Chain", 2, true);
            hook.RequiredItems.Add("Iron", 2, true);
            hook.Category.Add(BuildPieceCategory.Furniture);
            hook.SpecialProperties.AdminOnly = false;
            hook.Crafting.Set(CraftingTable.BlackForge);

            // The dvergr chest, shelf and table all cost 10 YggdrasilWood. The chest needs 6
            // Copper, the shelf and table 2 each.
            PieceManager.BuildPiece dwergr_chest = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_chest", "assets");
            dwergr_chest.RequiredItems.Add("YggdrasilWood", 10, true);
            dwergr_chest.RequiredItems.Add("Copper", 6, true);
            dwergr_chest.Category.Add(BuildPieceCategory.Furniture);
            dwergr_chest.SpecialProperties.AdminOnly = false;
            dwergr_chest.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece shelf = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_shelf", "assets");
            shelf.RequiredItems.Add("YggdrasilWood", 10, true);
            shelf.RequiredItems.Add("Copper", 2, true);
            shelf.Category.Add(BuildPieceCategory.Furniture);
            shelf.SpecialProperties.AdminOnly = false;
            shelf.Crafting.Set(CraftingTable.BlackForge);


            // At 25 YggdrasilWood, 5 Copper, 5 LoxPelt and 2 WolfPelt (37 units) the bed is the
            // largest Furniture cost in Awake, and the only one that needs pelts.
            PieceManager.BuildPiece bed = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_bed", "assets");
            bed.RequiredItems.Add("YggdrasilWood", 25, true);
            bed.RequiredItems.Add("Copper", 5, true);
            bed.RequiredItems.Add("LoxPelt", 5, true);
            bed.RequiredItems.Add("WolfPelt", 2, true);
            bed.Category.Add(BuildPieceCategory.Furniture);
            bed.SpecialProperties.AdminOnly = false;
            bed.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece table2 = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_table", "assets");
            table2.RequiredItems.Add("YggdrasilWood", 10, true);
            table2.RequiredItems.Add("Copper", 2, true);
            table2.Category.Add(BuildPieceCategory.Furniture);
            table2.SpecialProperties.AdminOnly = false;
            table2.Crafting.Set(CraftingTable.BlackForge);

            // The chair and stool each need 1 Copper, with 4 and 3 YggdrasilWood respectively.
            PieceManager.BuildPiece chair = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_chair", "assets");
            chair.RequiredItems.Add("YggdrasilWood", 4, true);
            chair.RequiredItems.Add("Copper", 1, true);
            chair.Category.Add(BuildPieceCategory.Furniture);
            chair.SpecialProperties.AdminOnly = false;
            chair.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece piece_stool = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_stool", "assets");
            piece_stool.RequiredItems.Add("YggdrasilWood", 3, true);
            piece_stool.RequiredItems.Add("Copper", 1, true);
            piece_stool.Category.Add(BuildPieceCategory.Furniture);
            piece_stool.SpecialProperties.AdminOnly = false;
            piece_stool.Crafting.Set(CraftingTable.BlackForge);

            // Despite its TreasureChest prefab name, this is a stone-cutter Furniture piece
            // costing 8 BlackMarble.
            PieceManager.BuildPiece dvergr_chest_marble =
                new PieceManager.BuildPiece(ModGUID, "vb_TreasureChest_dvergr_loose", "assets");
            dvergr_chest_marble.RequiredItems.Add("BlackMarble", 8, true);
            dvergr_chest_marble.Category.Add(BuildPieceCategory.Furniture);
            dvergr_chest_marble.SpecialProperties.AdminOnly = false;
            dvergr_chest_marble.Crafting.Set(CraftingTable.StoneCutter);

            // The crate uses only YggdrasilWood, so it is placed at the workbench like the other
            // copper-free wood pieces.
            PieceManager.BuildPiece crate1 = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_crate", "assets");
            crate1.RequiredItems.Add("YggdrasilWood", 10, true);
            crate1.Category.Add(BuildPieceCategory.Furniture);
            crate1.SpecialProperties.AdminOnly = false;
            crate1.Crafting.Set(CraftingTable.Workbench);

            // The banner is filed under Building, not Furniture, and needs one YggdrasilWood and
            // one JuteBlue at the workbench.
            PieceManager.BuildPiece banner_b = new PieceManager.BuildPiece(ModGUID, "vb_dvergr_banner", "assets");
            banner_b.RequiredItems.Add("YggdrasilWood", 1, true);
            banner_b.RequiredItems.Add("JuteBlue", 1, true);
            banner_b.Category.Add(BuildPieceCategory.Building);
            banner_b.SpecialProperties.AdminOnly = false;
            banner_b.Crafting.Set(CraftingTable.Workbench);

            // The Misc tab holds the marble post (18 BlackMarble, stone cutter), the big marble
            // head (8 BlackMarble, black forge) and the copper head (4 CopperScrap, black forge).
            PieceManager.BuildPiece marble_head = new PieceManager.BuildPiece(ModGUID, "vb_blackmarble_post01", "assets");
            marble_head.RequiredItems.Add("BlackMarble", 18, true);
            marble_head.Category.Add(BuildPieceCategory.Misc);
            marble_head.SpecialProperties.AdminOnly = false;
            marble_head.Crafting.Set(CraftingTable.StoneCutter);

            PieceManager.BuildPiece marb_head = new PieceManager.BuildPiece(ModGUID, "vb_blackmarble_head_big", "assets");
            marb_head.RequiredItems.Add("BlackMarble", 8, true);
            marb_head.Category.Add(BuildPieceCategory.Misc);
            marb_head.SpecialProperties.AdminOnly = false;
            marb_head.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece cophead =
               new PieceManager.BuildPiece(ModGUID, "vb_copper_head", "assets");
            cophead.RequiredItems.Add("CopperScrap", 4, true);
            cophead.Category.Add(BuildPieceCategory.Misc);
            cophead.SpecialProperties.AdminOnly = false;
            cophead.Crafting.Set(CraftingTable.BlackForge);
            //Кузнь дип колонны для гномов.
            PieceManager.BuildPiece deepcolumn1 = new PieceManager.BuildPiece(ModGUID, "vb_deep_column", "assets");
            // Every deep piece is paid only in vb_elder_ice. No recipe for that item is added here
            // and the MineRock patch makes it a rock drop, so building this set depends on
            // breaking the patched ice rocks.
            deepcolumn1.RequiredItems.Add("vb_elder_ice", 4, true);
            deepcolumn1.Category.Add(BuildPieceCategory.Building);
            deepcolumn1.SpecialProperties.AdminOnly = false;
            deepcolumn1.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deepcolumn2 = new PieceManager.BuildPiece(ModGUID, "vb_deep_column_2", "assets");
            deepcolumn2.RequiredItems.Add("vb_elder_ice", 2, true);
            deepcolumn2.Category.Add(BuildPieceCategory.Building);
            deepcolumn2.SpecialProperties.AdminOnly = false;
            deepcolumn2.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deepslope = new PieceManager.BuildPiece(ModGUID, "vb_deep_slope_1x2", "assets");
            // Slopes, stalagmite, stalactite and the 1x1 block all cost 2 ice; the columns cost 4
            // and 2.
            deepslope.RequiredItems.Add("vb_elder_ice", 2, true);
            deepslope.Category.Add(BuildPieceCategory.Building);
            deepslope.SpecialProperties.AdminOnly = false;
            deepslope.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deepslope2 = new PieceManager.BuildPiece(ModGUID, "vb_deep_slope_inverted_1x2", "assets");
            deepslope2.RequiredItems.Add("vb_elder_ice", 2, true);
            deepslope2.Category.Add(BuildPieceCategory.Building);
            deepslope2.SpecialProperties.AdminOnly = false;
            deepslope2.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deepstalagmite = new PieceManager.BuildPiece(ModGUID, "vb_deep_stalagmite", "assets");
            deepstalagmite.RequiredItems.Add("vb_elder_ice", 2, true);
            deepstalagmite.Category.Add(BuildPieceCategory.Building);
            deepstalagmite.SpecialProperties.AdminOnly = false;
            deepstalagmite.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deepstalagtite = new PieceManager.BuildPiece(ModGUID, "vb_deep_stalagtite", "assets");
            deepstalagtite.RequiredItems.Add("vb_elder_ice", 2, true);
            deepstalagtite.Category.Add(BuildPieceCategory.Building);
            deepstalagtite.SpecialProperties.AdminOnly = false;
            deepstalagtite.Crafting.Set(CraftingTable.BlackForge);

            // Deep block prices by size suffix: 1x1 costs 2, 2x1x1 costs 4, 2x2x1 costs 6, 2x2x2
            // costs 8, 4x1x1 costs 8 and 4x2x1 costs 16.
            PieceManager.BuildPiece deep1p1x1 = new PieceManager.BuildPiece(ModGUID, "vb_deep_1x1", "assets");
            deep1p1x1.RequiredItems.Add("vb_elder_ice", 2, true);
            deep1p1x1.Category.Add(BuildPieceCategory.Building);
            deep1p1x1.SpecialProperties.AdminOnly = false;
            deep1p1x1.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deep1p2x1x1 = new PieceManager.BuildPiece(ModGUID, "vb_deep_2x1x1", "assets");
            deep1p2x1x1.RequiredItems.Add("vb_elder_ice", 4, true);
            deep1p2x1x1.Category.Add(BuildPieceCategory.Building);
            deep1p2x1x1.SpecialProperties.AdminOnly = false;
            deep1p2x1x1.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deep2p2x2x1 = new PieceManager.BuildPiece(ModGUID, "vb_deep_2x2x1", "assets");
            deep2p2x2x1.RequiredItems.Add("vb_elder_ice", 6, true);
            deep2p2x2x1.Category.Add(BuildPieceCategory.Building);
            deep2p2x2x1.SpecialProperties.AdminOnly = false;
            deep2p2x2x1.Crafting.Set(CraftingTable.BlackForge);


            PieceManager.BuildPiece deep2p2x2x2 = new PieceManager.BuildPiece(ModGUID, "vb_deep_2x2x2", "assets");
            deep2p2x2x2.RequiredItems.Add("vb_elder_ice", 8, true);
            deep2p2x2x2.Category.Add(BuildPieceCategory.Building);
            deep2p2x2x2.SpecialProperties.AdminOnly = false;
            deep2p2x2x2.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deep1p4x1x1 = new PieceManager.BuildPiece(ModGUID, "vb_deep_4x1x1", "assets");
            deep1p4x1x1.RequiredItems.Add("vb_elder_ice", 8, true);
            deep1p4x1x1.Category.Add(BuildPieceCategory.Building);
            deep1p4x1x1.SpecialProperties.AdminOnly = false;
            deep1p4x1x1.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deep2p4x2x1 = new PieceManager.BuildPiece(ModGUID, "vb_deep_4x2x1", "assets");
            deep2p4x2x1.RequiredItems.Add("vb_elder_ice", 16, true);
            deep2p4x2x1.Category.Add(BuildPieceCategory.Building);
            deep2p4x2x1.SpecialProperties.AdminOnly = false;
            deep2p4x2x1.Crafting.Set(CraftingTable.BlackForge);

            // Edge trims: out costs 4, out1 costs 2 and outcorner 6. The base trims that follow
            // use the same 2, 4, 6 pattern for base, base1 and basecorner, in a different order.
            PieceManager.BuildPiece deepout = new PieceManager.BuildPiece(ModGUID, "vb_deep_out", "assets");
            deepout.RequiredItems.Add("vb_elder_ice", 4, true);
            deepout.Category.Add(BuildPieceCategory.Building);
            deepout.SpecialProperties.AdminOnly = false;
            deepout.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deepout1 = new PieceManager.BuildPiece(ModGUID, "vb_deep_out1", "assets");
            deepout1.RequiredItems.Add("vb_elder_ice", 2, true);
            deepout1.Category.Add(BuildPieceCategory.Building);
            deepout1.SpecialProperties.AdminOnly = false;
            deepout1.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deepoutcorner = new PieceManager.BuildPiece(ModGUID, "vb_deep_outcorner", "assets");
            deepoutcorner.RequiredItems.Add("vb_elder_ice", 6, true);
            deepoutcorner.Category.Add(BuildPieceCategory.Building);
            deepoutcorner.SpecialProperties.AdminOnly = false;
            deepoutcorner.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deeparch = new PieceManager.BuildPiece(ModGUID, "vb_deep_arch", "assets");
            deeparch.RequiredItems.Add("vb_elder_ice", 4, true);
            deeparch.Category.Add(BuildPieceCategory.Building);
            deeparch.SpecialProperties.AdminOnly = false;
            deeparch.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deepsupport = new PieceManager.BuildPiece(ModGUID, "vb_deep_support", "assets");
            // At 12 ice the support ties with the deep sliding door as the costliest single deep
            // piece.
            deepsupport.RequiredItems.Add("vb_elder_ice", 12, true);
            deepsupport.Category.Add(BuildPieceCategory.Building);
            deepsupport.SpecialProperties.AdminOnly = false;
            deepsupport.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deepbase = new PieceManager.BuildPiece(ModGUID, "vb_deep_base", "assets");
            deepbase.RequiredItems.Add("vb_elder_ice", 2, true);
            deepbase.Category.Add(BuildPieceCategory.Building);
            deepbase.SpecialProperties.AdminOnly = false;
            deepbase.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deepbase1 = new PieceManager.BuildPiece(ModGUID, "vb_deep_base1", "assets");
            deepbase1.RequiredItems.Add("vb_elder_ice", 4, true);
            deepbase1.Category.Add(BuildPieceCategory.Building);
            deepbase1.SpecialProperties.AdminOnly = false;
            deepbase1.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deepbasecorner = new PieceManager.BuildPiece(ModGUID, "vb_deep_basecorner", "assets");
            deepbasecorner.RequiredItems.Add("vb_elder_ice", 6, true);
            deepbasecorner.Category.Add(BuildPieceCategory.Building);
            deepbasecorner.SpecialProperties.AdminOnly = false;
            deepbasecorner.Crafting.Set(CraftingTable.BlackForge);

            // The tip and floor pieces cost 6 and 4, and the triangular floor half the square
            // floor, 2 against 4.
            PieceManager.BuildPiece deeptip = new PieceManager.BuildPiece(ModGUID, "vb_deep_tip", "assets");
            deeptip.RequiredItems.Add("vb_elder_ice", 6, true);
            deeptip.Category.Add(BuildPieceCategory.Building);
            deeptip.SpecialProperties.AdminOnly = false;
            deeptip.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deepfloor = new PieceManager.BuildPiece(ModGUID, "vb_deep_floor", "assets");
            deepfloor.RequiredItems.Add("vb_elder_ice", 4, true);
            deepfloor.Category.Add(BuildPieceCategory.Building);
            deepfloor.SpecialProperties.AdminOnly = false;
            deepfloor.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deepfloor2 = new PieceManager.BuildPiece(ModGUID, "vb_deep_floor_triangle", "assets");
            deepfloor2.RequiredItems.Add("vb_elder_ice", 2, true);
            deepfloor2.Category.Add(BuildPieceCategory.Building);
            deepfloor2.SpecialProperties.AdminOnly = false;
            deepfloor2.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deepstair = new PieceManager.BuildPiece(ModGUID, "vb_deep_stair", "assets");
            deepstair.RequiredItems.Add("vb_elder_ice", 8, true);
            deepstair.Category.Add(BuildPieceCategory.Building);
            deepstair.SpecialProperties.AdminOnly = false;
            deepstair.Crafting.Set(CraftingTable.BlackForge);

            // The two deep stair corners are set to the stone cutter, while vb_deep_stair and the
            // rest of the deep set use the black forge. A station change for the set has to
            // account for both.
            PieceManager.BuildPiece deepstair_corner = new PieceManager.BuildPiece(ModGUID, "vb_deep_stair_corner", "assets");
            deepstair_corner.RequiredItems.Add("vb_elder_ice", 8, true);
            deepstair_corner.Category.Add(BuildPieceCategory.Building);
            deepstair_corner.SpecialProperties.AdminOnly = false;
            deepstair_corner.Crafting.Set(CraftingTable.StoneCutter);

            PieceManager.BuildPiece deepstair_corner_left = new PieceManager.BuildPiece(ModGUID, "vb_deep_stair_corner_left", "assets");
            deepstair_corner_left.RequiredItems.Add("vb_elder_ice", 8, true);
            deepstair_corner_left.Category.Add(BuildPieceCategory.Building);
            deepstair_corner_left.SpecialProperties.AdminOnly = false;
            deepstair_corner_left.Crafting.Set(CraftingTable.StoneCutter);

            // The decorative wall costs 2 ice, the same as the smallest deep blocks.
            PieceManager.BuildPiece deepdeco = new PieceManager.BuildPiece(ModGUID, "vb_deep_decowall", "assets");
            deepdeco.RequiredItems.Add("vb_elder_ice", 2, true);
            deepdeco.Category.Add(BuildPieceCategory.Building);
            deepdeco.SpecialProperties.AdminOnly = false;
            deepdeco.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deepdoor = new PieceManager.BuildPiece(ModGUID, "vb_deep_slidingdoor", "assets");
            deepdoor.RequiredItems.Add("vb_elder_ice", 12, true);
            deepdoor.Category.Add(BuildPieceCategory.Building);
            deepdoor.SpecialProperties.AdminOnly = false;
            deepdoor.Crafting.Set(CraftingTable.BlackForge);

            // The deep bench and table are the only ice pieces filed under Furniture, at 6 ice
            // each.
            PieceManager.BuildPiece deepbench =
                new PieceManager.BuildPiece(ModGUID, "vb_piece_deep_bench", "assets");
            deepbench.RequiredItems.Add("vb_elder_ice", 6, true);
            deepbench.Category.Add(BuildPieceCategory.Furniture);
            deepbench.SpecialProperties.AdminOnly = false;
            deepbench.Crafting.Set(CraftingTable.BlackForge);

            PieceManager.BuildPiece deeptable =
                new PieceManager.BuildPiece(ModGUID, "vb_piece_deep_table", "assets");
            deeptable.RequiredItems.Add("vb_elder_ice", 6, true);
            deeptable.Category.Add(BuildPieceCategory.Furniture);
            deeptable.SpecialProperties.AdminOnly = false;
            deeptable.Crafting.Set(CraftingTable.BlackForge);
            //Конструкции для Леса
            PieceManager.BuildPiece leafroofstart = new PieceManager.BuildPiece(ModGUID, "vb_leaf_roof", "assets");
            // Every leaf roof piece costs 2 vb_leaf and 2 Wood at the workbench. The straight,
            // inner-corner, outer-corner and top shapes each come as a plain and a _45 prefab.
            leafroofstart.RequiredItems.Add("vb_leaf", 2, true);
            leafroofstart.RequiredItems.Add("Wood", 2, true);
            leafroofstart.Category.Add(BuildPieceCategory.Building);
            leafroofstart.SpecialProperties.AdminOnly = false;
            leafroofstart.Crafting.Set(CraftingTable.Workbench);

            PieceManager.BuildPiece leafroofstart45 = new PieceManager.BuildPiece(ModGUID, "vb_leaf_roof_45", "assets");
            leafroofstart45.RequiredItems.Add("vb_leaf", 2, true);
            leafroofstart45.RequiredItems.Add("Wood", 2, true);
            leafroofstart45.Category.Add(BuildPieceCategory.Building);
            leafroofstart45.SpecialProperties.AdminOnly = false;
            leafroofstart45.Crafting.Set(CraftingTable.Workbench);

            PieceManager.BuildPiece leafroofend = new PieceManager.BuildPiece(ModGUID, "vb_leaf_roof_icorner", "assets");
            leafroofend.RequiredItems.Add("vb_leaf", 2, true);
            leafroofend.RequiredItems.Add("Wood", 2, true);
            leafroofend.Category.Add(BuildPieceCategory.Building);
            leafroofend.SpecialProperties.AdminOnly = false;
            leafroofend.Crafting.Set(CraftingTable.Workbench);

            PieceManager.BuildPiece leafroofend45 = new PieceManager.BuildPiece(ModGUID, "vb_leaf_roof_icorner_45", "assets");
            leafroofend45.RequiredItems.Add("vb_leaf", 2, true);
            leafroofend45.RequiredItems.Add("Wood", 2, true);
            leafroofend45.Category.Add(BuildPieceCategory.Building);
            leafroofend45.SpecialProperties.AdminOnly = false;
            leafroofend45.Crafting.Set(CraftingTable.Workbench);

            PieceManager.BuildPiece leafroofouterend = new PieceManager.BuildPiece(ModGUID, "vb_leaf_roof_ocorner", "assets");
            leafroofouterend.RequiredItems.Add("vb_leaf", 2, true);
            leafroofouterend.RequiredItems.Add("Wood", 2, true);
            leafroofouterend.Category.Add(BuildPieceCategory.Building);
            leafroofouterend.SpecialProperties.AdminOnly = false;
            leafroofouterend.Crafting.Set(CraftingTable.Workbench);

            PieceManager.BuildPiece leafroofouterend45 = new PieceManager.BuildPiece(ModGUID, "vb_leaf_roof_ocorner_45", "assets");
            leafroofouterend45.RequiredItems.Add("vb_leaf", 2, true);
            leafroofouterend45.RequiredItems.Add("Wood", 2, true);
            leafroofouterend45.Category.Add(BuildPieceCategory.Building);
            leafroofouterend45.SpecialProperties.AdminOnly = false;
            leafroofouterend45.Crafting.Set(CraftingTable.Workbench);

            PieceManager.BuildPiece leafroofpost = new PieceManager.BuildPiece(ModGUID, "vb_leaf_roof_top", "assets");
            leafroofpost.RequiredItems.Add("vb_leaf", 2, true);
            leafroofpost.RequiredItems.Add("Wood", 2, true);
            leafroofpost.Category.Add(BuildPieceCategory.Building);
            leafroofpost.SpecialProperties.AdminOnly = false;
            leafroofpost.Crafting.Set(CraftingTable.Workbench);

            PieceManager.BuildPiece leafroofpost45 = new PieceManager.BuildPiece(ModGUID, "vb_leaf_roof_top_45", "assets");
            leafroofpost45.RequiredItems.Add("vb_leaf", 2, true);
            leafroofpost45.RequiredItems.Add("Wood", 2, true);
            leafroofpost45.Category.Add(BuildPieceCategory.Building);
            leafroofpost45.SpecialProperties.AdminOnly = false;
            leafroofpost45.Crafting.Set(CraftingTable.Workbench);

            // Sound-effect prefabs, registered by name with ItemManager's PrefabManager from the
            // same ModGUID and "assets" pair as the pieces. Each string must match a prefab name
            // inside that source exactly.
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_build_hammer_stone_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_metaldoor_sliding_open_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_stone_destroyed_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_rock_hit_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_stonedoor_sliding_open_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_build_hammer_wood_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_hardwood_destroyed_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_build_hammer_metal_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_fermenter_add_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_fermenter_tap_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_hit_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_lootspawn_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_metal_slidingdoor_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_pickable_pick_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_wood_hit_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_chest_close_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_chest_open_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "sfx_wood_destroyed_b_d", "assets");

            // Visual-effect prefabs, registered the same way as the sound ones above.
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "vfx_DeepDestroyed", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "vfx_DeepHit", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "vfx_ExtensionConnection_mage_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "vfx_Place_stone", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "vfx_Place_wood", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "vfx_Saw_Dust_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "vfx_ExtensionConnection_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "vfx_fermenter_add_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "vfx_fermenter_tap_d", "assets");

            // More visual effects; the blank line before this group does not change how they are
            // registered.
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "vfx_Hit_Sparks_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "vfx_lootspawn_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "vfx_MarbleDestroyed_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "vfx_MarbleHit_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "vfx_MetalDestroyed_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "vfx_pickable_pick_d", "assets");
            ItemManager.PrefabManager.RegisterPrefab(ModGUID, "vfx_dvergr_curtain_banner_destroyed_d", "assets");
            //end

            ConfigSync.AddLockingConfigEntry<bool>(_serverConfigLocked);

            // This runs after the lock entry has gone to ServerSync. PatchAll scans the executing
            // assembly for HarmonyPatch classes, which here are the nested MineRock and TreeSmall
            // types, so their postfixes are active from this point on.
            _harmony.PatchAll(Assembly.GetExecutingAssembly());
            // The watcher starts last, once every config entry has been bound, so a reload
            // triggered by a later edit covers the lock entry too.
            SetupWatcher();
        }

        /// <summary>
        /// Writes the current Config values back to disk when Unity destroys the plugin object, so
        /// in-game changes persist.
        /// </summary>
        public void OnDestroy()
        {
            Config.Save();
        }
        /// <summary>
        /// Inside this class, Logger binds to the inherited BaseUnityPlugin.Logger property rather
        /// than the UnityEngine.Logger alias from the usings, because a member found by name lookup
        /// wins over a using alias. Messages therefore go to the plugin's default log source, not
        /// to VBBuildLogger.
        /// </summary>
        public void Debug(string msg) //log info debug
        {
            Logger.LogInfo(msg);
        }

        /// <summary>
        /// Same inherited log source as Debug, at error level.
        /// </summary>
        public void DebugError(string msg) //log error debug
        {
            Logger.LogError(msg);
        }
        /// <summary>
        /// Assigned in SetupWatcher; the null! only suppresses nullable warnings until then.
        /// Holding the watcher in a field keeps it reachable for as long as the plugin object
        /// exists.
        /// </summary>
        private FileSystemWatcher watcher = null!;
        /// <summary>
        /// Watches entries named exactly like the config in the BepInEx config folder and, with
        /// IncludeSubdirectories set, in its subfolders too. Change, create and rename events all
        /// go to one handler, which works for Renamed because RenamedEventArgs derives from
        /// FileSystemEventArgs. The SynchronizingObject from BepInEx's ThreadingHelper marshals
        /// each event onto Unity's main thread, so Config.Reload does not run on a pool thread.
        /// Raising is enabled last, after handlers and settings are in place.
        /// </summary>
        private void SetupWatcher()
        {
            watcher = new(BepInEx.Paths.ConfigPath, ConfigFileName);
            watcher.Changed += ReadConfigValues;
            watcher.Created += ReadConfigValues;
            watcher.Renamed += ReadConfigValues;
            watcher.IncludeSubdirectories = true;
            watcher.SynchronizingObject = ThreadingHelper.SynchronizingObject;
            watcher.EnableRaisingEvents = true;
        }
        /// <summary>
        /// Invoked for each matching watcher event. A single save can raise more than one event,
        /// and each one causes its own reload. If no file exists at ConfigFileFullPath when the
        /// event is handled, nothing is reloaded.
        /// </summary>
        private void ReadConfigValues(object sender, FileSystemEventArgs e)
        {
            if (!File.Exists(ConfigFileFullPath)) return;
            try
            {
                VBBuildLogger.LogDebug("ReadConfigValues called");
                // Re-reads the value of every entry bound on this Config from the file on disk.
                Config.Reload();
            }
            catch
            {
                // A bare catch covers any exception type thrown during the reload. It logs two
                // lines here, and nothing is rethrown from the event handler.
                VBBuildLogger.LogError($"There was an issue loading your {ConfigFileName}");
                VBBuildLogger.LogError("Please check your config entries for spelling and format!");
            }
        }

        /// <summary>
        /// Binds one BepInEx entry and registers it with the shared ConfigSync. The description
        /// gets a sync-status suffix: with description "Lock it" and the default true, the stored
        /// text becomes "Lock it [Synced with Server]"; with false it ends in " [Not Synced with
        /// Server]". AcceptableValues and Tags are copied unchanged, so any range on the given
        /// description still applies. Unsynced entries are still added to ConfigSync; the flag only
        /// sets SynchronizedConfig.
        /// </summary>
        ConfigEntry<T> config<T>(string group, string name, T value, ConfigDescription description, bool synchronizedSetting = true)
        {
            ConfigDescription extendedDescription =
                new(
                    description.Description +
                    (synchronizedSetting ? " [Synced with Server]" : " [Not Synced with Server]"),
                    description.AcceptableValues, description.Tags);
            ConfigEntry<T> configEntry = Config.Bind(group, name, value, extendedDescription);

            SyncedConfigEntry<T> syncedConfigEntry = ConfigSync.AddConfigEntry(configEntry);
            syncedConfigEntry.SynchronizedConfig = synchronizedSetting;

            return configEntry;
        }

        /// <summary>
        /// Wraps a plain string in a ConfigDescription with no acceptable-value range and no tags,
        /// then delegates to the overload above with the same sync flag.
        /// </summary>
        ConfigEntry<T> config<T>(string group, string name, T value, string description, bool synchronizedSetting = true) => config(group, name, value, new ConfigDescription(description), synchronizedSetting);

        /// <summary>
        /// One static instance shared by every config call and by the lock registration in Awake.
        /// C# initializes this field before its first static access, so the config call early in
        /// Awake already finds it built.
        /// </summary>
        static ConfigSync ConfigSync = new ConfigSync(ModGUID)
        {
            DisplayName = ModName,
            CurrentVersion = ModVersion,
            MinimumRequiredVersion = ModVersion
        };

        /// <summary>
        /// Created in Awake with a default of true and then passed to AddLockingConfigEntry; null!
        /// only suppresses nullable warnings before that assignment.
        /// </summary>
        private static ConfigEntry<bool> _serverConfigLocked = null!;


        //Лес
        [HarmonyPatch]
        internal class MineRock
        {
            /// <summary>
            /// Postfix that Harmony finds through the type and the method name string, so it runs
            /// after the game's own Start on every MineRock5 instance. Only objects whose name
            /// contains ice_rock1_frac are changed. Contains also matches names that carry extra
            /// text around that part, such as a clone suffix.
            /// </summary>
            [HarmonyPatch(typeof(MineRock5), "Start")]
            [HarmonyPostfix]
            public static void MineRock5Start(MineRock5 __instance)
            {
                if (__instance.gameObject.name.Contains("ice_rock1_frac"))
                {
                // GetItemPrefab fetches the material by the same prefab name the ItemManager item
                // declared in Awake, and each pick of this entry yields a stack of exactly one.
                DropTable.DropData ElderIce = new DropTable.DropData
                {
                    m_item = ObjectDB.instance.GetItemPrefab("vb_elder_ice"),
                    m_stackMin = 1,
                    m_stackMax = 1,
                    m_weight = 1f
                };

                // The rock's table is set to 3 to 4 picks at chance 1, and elder ice is appended
                // with weight 1 beside whatever drops the rock already lists; nothing is cleared.
                // With weighted picking, a rock that had one other weight-1 entry would yield
                // elder ice on about half of those picks, around 1.5 to 2 per rock.
                __instance.m_dropItems.m_dropMin = 3;
                __instance.m_dropItems.m_dropMax = 4;
                __instance.m_dropItems.m_dropChance = 1f;
                __instance.m_dropItems.m_drops.Add(ElderIce);
                }
            }
        }

        [HarmonyPatch]
        internal class TreeSmall
        {
            /// <summary>
            /// Postfix on DropOnDestroyed.Awake, so each matching object's table is edited right
            /// after the game's own Awake. The name checks use Contains and are not exclusive: a
            /// name containing Bush01_heath also contains Bush01, so it passes both of the first
            /// two tests in turn.
            /// </summary>
            [HarmonyPostfix]
            [HarmonyPatch(typeof(DropOnDestroyed), "Awake")]
            
            public static void DropOnDestroyedAwake(DropOnDestroyed __instance)
            {
                    // A plain Bush01 keeps its existing drops and gains a leaf entry, then is set
                    // to exactly one pick at chance 1. A destroyed bush therefore yields one item,
                    // chosen by weight from its old entries plus the leaf.
                    if (__instance.gameObject.name.Contains("Bush01"))
                    {
                    // A new DropData is built on each call, so no entry is shared between two
                    // objects' tables.
                    DropTable.DropData Leaf = new DropTable.DropData
                    {
                        m_item = ObjectDB.instance.GetItemPrefab("vb_leaf"),
                        m_stackMin = 1,
                        m_stackMax = 1,
                        m_weight = 1f
                    };

                    __instance.m_dropWhenDestroyed.m_drops.Add(Leaf);
                    __instance.m_dropWhenDestroyed.m_dropMin = 1;
                    __instance.m_dropWhenDestroyed.m_dropMax = 1;
                    __instance.m_dropWhenDestroyed.m_dropChance = 1f;
                    }

                    // Reached after the Bush01 block for the same object, because this name also
                    // contains Bush01. The Clear below throws away that block's leaf along with
                    // the bush's own drops, leaving leaf (weight 1) and Wood (weight 0.5) at 2 to
                    // 3 picks. Each pick is then a leaf 1 / (1 + 0.5), about two thirds, of the
                    // time.
                    if (__instance.gameObject.name.Contains("Bush01_heath"))
                {
                    DropTable.DropData Leaf = new DropTable.DropData
                    {
                        m_item = ObjectDB.instance.GetItemPrefab("vb_leaf"),
                        m_stackMin = 1,
                        m_stackMax = 1,
                        m_weight = 1f
                    };

                    DropTable.DropData Wood = new DropTable.DropData
                    {
                        m_item = ObjectDB.instance.GetItemPrefab("Wood"),
                        m_stackMin = 1,
                        m_stackMax = 1,
                        m_weight = 0.5f
                    };

                    // Clearing before adding leaves exactly these two entries in the table,
                    // whatever earlier blocks or the prefab had put there.
                    __instance.m_dropWhenDestroyed.m_drops.Clear();
                    __instance.m_dropWhenDestroyed.m_dropMin = 2;
                    __instance.m_dropWhenDestroyed.m_dropMax = 3;
                    __instance.m_dropWhenDestroyed.m_dropChance = 1f;
                    __instance.m_dropWhenDestroyed.m_drops.Add(Leaf);
                    __instance.m_dropWhenDestroyed.m_drops.Add(Wood);
                }

                // Uses the same leaf and wood pair with the same 1 : 0.5 weights at 3 to 5 picks.
                // At 5 picks the expected split is about 3.3 leaves and 1.7 Wood.
                if (__instance.gameObject.name.Contains("Bush02_en"))
                {
                    DropTable.DropData Leaf = new DropTable.DropData
                    {
                        m_item = ObjectDB.instance.GetItemPrefab("vb_leaf"),
                        m_stackMin = 1,
                        m_stackMax = 1,
                        m_weight = 1f
                    };

                    DropTable.DropData Wood = new DropTable.DropData
                    {
                        m_item = ObjectDB.instance.GetItemPrefab("Wood"),
                        m_stackMin = 1,
                        m_stackMax = 1,
                        m_weight = 0.5f
                    };

                    __instance.m_dropWhenDestroyed.m_drops.Clear();
                    __instance.m_dropWhenDestroyed.m_dropMin = 3;
                    __instance.m_dropWhenDestroyed.m_dropMax = 5;
                    __instance.m_dropWhenDestroyed.m_dropChance = 1f;
                    __instance.m_dropWhenDestroyed.m_drops.Add(Leaf);
                    __instance.m_dropWhenDestroyed.m_drops.Add(Wood);


                }

                // Both small beeches get leaf and Wood at equal weight 1 with 2 to 3 picks, so
                // each pick is about an even chance either way, and all earlier drops are cleared
                // first.
                if (__instance.gameObject.name.Contains("Beech_small1"))
                {
                    DropTable.DropData Leaf = new DropTable.DropData
                    {
                        m_item = ObjectDB.instance.GetItemPrefab("vb_leaf"),
                        m_stackMin = 1,
                        m_stackMax = 1,
                        m_weight = 1f
                    };

                    DropTable.DropData Wood = new DropTable.DropData
                    {
                        m_item = ObjectDB.instance.GetItemPrefab("Wood"),
                        m_stackMin = 1,
                        m_stackMax = 1,
                        m_weight = 1f
                    };

                    __instance.m_dropWhenDestroyed.m_drops.Clear();
                    __instance.m_dropWhenDestroyed.m_dropMin = 2;
                    __instance.m_dropWhenDestroyed.m_dropMax = 3;
                    __instance.m_dropWhenDestroyed.m_dropChance = 1f;
                    __instance.m_dropWhenDestroyed.m_drops.Add(Leaf);
                    __instance.m_dropWhenDestroyed.m_drops.Add(Wood);


                }

                // An exact copy of the Beech_small1 table. Changing only one of the two blocks
                // makes the two small beeches drop differently.
                if (__instance.gameObject.name.Contains("Beech_small2"))
                {
                    DropTable.DropData Leaf = new DropTable.DropData
                    {
                        m_item = ObjectDB.instance.GetItemPrefab("vb_leaf"),
                        m_stackMin = 1,
                        m_stackMax = 1,
                        m_weight = 1f
                    };

                    DropTable.DropData Wood = new DropTable.DropData
                    {
                        m_item = ObjectDB.instance.GetItemPrefab("Wood"),
                        m_stackMin = 1,
                        m_stackMax = 1,
                        m_weight = 1f
                    };

                    __instance.m_dropWhenDestroyed.m_drops.Clear();
                    __instance.m_dropWhenDestroyed.m_dropMin = 2;
                    __instance.m_dropWhenDestroyed.m_dropMax = 3;
                    __instance.m_dropWhenDestroyed.m_dropChance = 1f;
                    __instance.m_dropWhenDestroyed.m_drops.Add(Leaf);
                    __instance.m_dropWhenDestroyed.m_drops.Add(Wood);


                }
            }
        }
    }
}
