/*
 * Checks how ItemManager starts from the boot scene and from saved prefs. It reads levels from the
 * "ItemLevel" string, looks up costs and rates in ItemData.xml by level and loads the saved item
 * selection. An upgrade is written back to the save and to the server singleton. Expected values
 * come from Table, which reads ItemData.xml from the test output's Resources folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

/// <summary>
/// The item system as boot starts it: tables from ItemData, levels from the save, selected items.
/// </summary>
public class ItemStartTests
{
    public ItemStartTests()
    {
        Scenes.Clear();
    }

    static string Table(int item, string list, int level)
    {
        XmlDocument xml = new XmlDocument();
        // The file is loaded on every call; item and level index the node lists directly, so level
        // n is the n-th entry counting from 0.
        xml.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "ItemData.xml"));
        return xml.SelectNodes("DataSet/Items/Item")[item].SelectNodes(list)[level].InnerText;
    }

    [Fact]
    public void Each_item_carries_the_cost_and_spawn_rate_of_its_level_from_the_tables()
    {
        // Items 0 to 10 each sit at their own index as level, and item 11 is at level 1.
        ItemManager items = Scenes.Items("00:01:02:03:04:05:06:07:08:09:10:01");

        for (int i = 0; i < 12; i++)
        {
            ItemInfo item = items.GetItem(i);
            int level = i < 11 ? i : 1;
            Assert.Equal(level, (int)item.level);
            Assert.Equal(int.Parse(Table(i, "UpgradeCost/Cost", level)), (int)item.upgradeCost);
            Assert.Equal(float.Parse(Table(i, "SpawnRates/Rate", level)), (float)item.spawnRate);
        }

        // Scorpius also keeps a per-level table of explosion times, whose entry 10 is checked
        // against the XML.
        Assert.Equal(float.Parse(Table((int)ZODIAC.SCORPIUS, "ExplosionTime/Time", 10)), (float)items.scorpiusExplosionTimeLevel[10]);
    }

    [Fact]
    public void Only_items_below_the_max_stage_carry_their_saved_level()
    {
        const string saved = "03:00:10:05:05:05:05:05:05:05:05:05";
        ItemManager items = Scenes.Items(saved, maxStage: 3);

        // With maxStage 3 only items 0 to 2 keep 3, 0 and 10, and the rest start at 0, yet the
        // saved string comes back unchanged.
        Assert.Equal(new[] { 3, 0, 10, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, Enumerable.Range(0, 12).Select(i => (int)items.GetItem(i).level));
        Assert.Equal("LIBRA", items.GetItem(6).zodiacName);
        Assert.Equal(saved, (string)items.GetItemLevelString());
    }

    [Fact]
    public void Saved_selection_fills_both_lists_and_a_missing_or_bad_one_is_reset()
    {
        // -1 marks an empty slot, so this selection names items 4 and 7.
        ObscuredPrefs.SetString("SelectedItem", "4:-1:7");
        ItemManager items = Scenes.Items(null);

        Assert.Equal(new[] { "LEO", "SCORPIUS" }, items.selectedItems.Select(item => item.zodiacName));
        Assert.Equal(new[] { "LEO", "SCORPIUS" }, items.selectedItems2.Select(item => item.zodiacName));

        // A selection of two fields is invalid and is rewritten as three empty slots.
        ObscuredPrefs.SetString("SelectedItem", "4:7");
        items.SelectedItemInit();
        Assert.Empty(items.selectedItems);
        Assert.Equal("-1:-1:-1", ObscuredPrefs.GetString("SelectedItem"));

        Scenes.Clear();
        // With no selection saved at all, start writes the same empty default.
        Scenes.Items(null);
        Assert.Equal("-1:-1:-1", ObscuredPrefs.GetString("SelectedItem"));
    }

    [Fact]
    public void An_upgrade_raises_the_level_moves_cost_and_rate_saves_and_reaches_the_server()
    {
        ItemManager items = Scenes.Items(Scenes.Levels(2));

        // Gemini is item 2, so only the third field of the save rises, to 03.
        items.ItemLevelAdd((int)ZODIAC.GEMINI);

        ItemInfo gemini = items.GetItem((int)ZODIAC.GEMINI);
        Assert.Equal(3, (int)gemini.level);
        Assert.Equal(int.Parse(Table(2, "UpgradeCost/Cost", 3)), (int)gemini.upgradeCost);
        Assert.Equal(float.Parse(Table(2, "SpawnRates/Rate", 3)), (float)gemini.spawnRate);
        Assert.Equal("02:02:03:02:02:02:02:02:02:02:02:02", ObscuredPrefs.GetString("ItemLevel"));
        Assert.Equal("02:02:03:02:02:02:02:02:02:02:02:02", Singleton<ServerInterface_Secure>.Instance.itemLevel);
    }
}
