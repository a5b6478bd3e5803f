/*
 * Checks the drop tables of rocks and bushes spawned after the world has started. Host.Spawn
 * creates the named object and the lambda picks out its table. Host.Describe renders the drop
 * count range, the chance, and each drop's item, stack range and weight. Reading Game.Plugin runs
 * Game's static constructor, which loads the plugin and starts the world before anything is
 * spawned.
 */
using Xunit;

public class DropTests
{
    [Fact]
    public void IceRockDropsElderIceAndOtherRocksKeepTheirTable()
    {
        _ = Game.Plugin;
        DropTable ice = Host.Spawn<MineRock5>("ice_rock1_frac", rock => rock.m_dropItems);

        Assert.Equal("drops 3-4 at chance 1: Wood x1-2 weight 1, vb_elder_ice x1-1 weight 1", Host.Describe(ice));
        // The added drop must be the exact prefab instance that ObjectDB holds, not just an object
        // with the same name.
        Assert.Same(ObjectDB.instance.GetItemPrefab("vb_elder_ice"), ice.m_drops[1].m_item);
        // A rock outside the changed set keeps its own table unchanged.
        Assert.Equal("drops 1-2 at chance 0.5: Wood x1-2 weight 1",
            Host.Describe(Host.Spawn<MineRock5>("rock4_coast_frac", rock => rock.m_dropItems)));
    }

    [Theory]
    [InlineData("Bush01", "drops 1-1 at chance 1: Wood x1-2 weight 1, vb_leaf x1-1 weight 1")]
    [InlineData("Bush01_heath", "drops 2-3 at chance 1: vb_leaf x1-1 weight 1, Wood x1-1 weight 0.5")]
    [InlineData("Bush02_en", "drops 3-5 at chance 1: vb_leaf x1-1 weight 1, Wood x1-1 weight 0.5")]
    [InlineData("Beech_small1", "drops 2-3 at chance 1: vb_leaf x1-1 weight 1, Wood x1-1 weight 1")]
    [InlineData("Beech_small2", "drops 2-3 at chance 1: vb_leaf x1-1 weight 1, Wood x1-1 weight 1")]
    [InlineData("shrub_2", "drops 1-2 at chance 0.5: Wood x1-2 weight 1")]
    public void BushesDropLeaves(string bush, string drops)
    {
        _ = Game.Plugin;
        Assert.Equal(drops, Host.Describe(Host.Spawn<DropOnDestroyed>(bush, b => b.m_dropWhenDestroyed)));
    }
}
