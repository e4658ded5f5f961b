/*
 * Manages the zodiac items: each item's per-level tables loaded from XML, its saved level, the
 * three saved selection slots, and the effect each item has when used during a round. SetXMLValue
 * fills the cost, spawn-rate and effect tables, and SetItemLevelArray hands over the saved levels.
 * ItemInit then copies level, icons and that level's cost and rate into each item record, and
 * SelectedItemInit builds the selection lists from those records, so these calls must come in that
 * order. An item effect either sets a public multiplier from its level table, runs a
 * frame-by-frame countdown coroutine, or collects blocks on the board and passes them to
 * TargetDestroy. Every method that touches the board or the ban finds its game mode by testing
 * singleton instances in one fixed order (Game, Challenge, SuddenDeath, DoubleStep, NoMercy,
 * OffBeat, DontStop, VS) and acts only on the first one present. In VS, lists are indexed by user,
 * and the fields ending in 2 hold the values for every user other than 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using DG.Tweening;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemManager : Singleton<ItemManager>
{
    /// <summary>
    /// Saved level per item, indexed by ZODIAC value. It is not allocated here: SetItemLevelArray
    /// must supply it before ItemInit, GetItemLevelString or ItemLevelAdd run. The array is kept by
    /// reference, so ItemLevelAdd's increments also change the caller's array. ItemInit may give a
    /// locked item level 0 in its record while this array keeps the stored value.
    /// </summary>
    private ObscuredInt[] itemLevel;
    /// <summary>
    /// Runtime record per item, one slot for each ZODIAC value from ARIES up to END. ItemInit fills
    /// identity, icons and level, and ItemSetting then copies that level's upgrade cost and spawn
    /// rate. Every effect method reads .level here to index its level table, so the level must stay
    /// between 0 and 10.
    /// </summary>
    private ItemInfo[] items = new ItemInfo[(int)ZODIAC.END];
    /// <summary>
    /// Icon per item in ZODIAC order. The field is public and serialized by Unity, and nothing in
    /// this class assigns it, so its entries must be set before ItemInit copies entry i into
    /// items[i].itemIcon.
    /// </summary>
    public Sprite[] itemSprite = new Sprite[(int)ZODIAC.END];
    /// <summary>
    /// Locked-state icon per item, in the same ZODIAC order as itemSprite. ItemInit copies it into
    /// items[i].itemLockIcon.
    /// </summary>
    public Sprite[] itemLockSprite = new Sprite[(int)ZODIAC.END];
    /// <summary>
    /// Upgrade cost table with twelve rows of eleven entries. SetXMLValue fills row i from the i-th
    /// Item node and column j from that node's j-th Cost, while ItemSetting reads row itemIndex at
    /// the item's level. The Item nodes must therefore appear in ZODIAC order, and levels must stay
    /// between 0 and 10. readonly only fixes the arrays, not their contents, and NonSerialized
    /// keeps Unity from serializing the field.
    /// </summary>
    [NonSerialized]
    public readonly ObscuredInt[][] itemUpgradeCosts = { new ObscuredInt[11], new ObscuredInt[11],
        new ObscuredInt[11], new ObscuredInt[11], new ObscuredInt[11], new ObscuredInt[11], new ObscuredInt[11],
        new ObscuredInt[11], new ObscuredInt[11], new ObscuredInt[11], new ObscuredInt[11], new ObscuredInt[11] };
    /// <summary>
    /// Spawn rate per item and level. It has the same twelve-by-eleven shape and follows the same
    /// fill and lookup rules as itemUpgradeCosts. ItemSetting copies the entry for the current
    /// level into items[i].spawnRate.
    /// </summary>
    [NonSerialized]
    public readonly ObscuredFloat[][] itemSpawnRates = { new ObscuredFloat[11], new ObscuredFloat[11],
        new ObscuredFloat[11], new ObscuredFloat[11], new ObscuredFloat[11], new ObscuredFloat[11], new ObscuredFloat[11],
        new ObscuredFloat[11], new ObscuredFloat[11], new ObscuredFloat[11], new ObscuredFloat[11], new ObscuredFloat[11] };
    /// <summary>
    /// Score multiplier for user 0, neutral at 1. Taurus replaces it with the table value for the
    /// current Taurus level. This class never restores the default, so the value stays until other
    /// code changes it.
    /// </summary>
    [NonSerialized]
    public ObscuredFloat taurusScoreRate = 1f;
    /// <summary>
    /// Coin multiplier for user 0 while Gemini runs. GeminiCoroutine sets it to the level's entry
    /// every frame. When the timer runs out, it sets it to entry 0 of geminiCoinRateLevel, not back
    /// to this initial 1.
    /// </summary>
    [NonSerialized]
    public ObscuredFloat geminiCoinPlusRate = 1f;
    /// <summary>
    /// Extra fever time for user 0. It starts at 0 until Virgo copies the entry for the current
    /// Virgo level, and this class never resets it.
    /// </summary>
    [NonSerialized]
    public ObscuredFloat virgoFeverTimePlus = 0f;
    /// <summary>
    /// Destroy count that Libra loads from libraDestroyCountLevel before choosing a colour. Libra's
    /// loop runs this many times, so a level whose entry is 0 destroys nothing.
    /// </summary>
    [NonSerialized]
    public ObscuredInt libraDestroyCount = 0;
    /// <summary>
    /// Delay in seconds before a Scorpius blast. Scorpius overwrites it from the level table just
    /// before starting ScorpiusCoroutine, and the coroutine reads it as soon as it starts, so the
    /// wait never uses this initializer.
    /// </summary>
    [NonSerialized]
    public ObscuredFloat scorpiusExplosionTime = 999f;
    /// <summary>
    /// Healing multiplier for user 0, neutral at 1. While its timer is positive, AquariusCoroutine
    /// holds it at the level's entry, and when the timer ends it sets it to entry 0 of
    /// aquariusHealingRateLevel.
    /// </summary>
    [NonSerialized]
    public ObscuredFloat aquariusHealingRate = 1f;
    /// <summary>
    /// The three Pisces multipliers for user 0 (coin here, score and healing below) all start at 1.
    /// Pisces sets them together from the same Pisces level, and nothing in this class resets any
    /// of them.
    /// </summary>
    [NonSerialized]
    public ObscuredFloat piscesCoinPlusRate = 1f;
    [NonSerialized]
    public ObscuredFloat piscesScoreRate = 1f;
    [NonSerialized]
    public ObscuredFloat piscesHealingRate = 1f;
    /// <summary>
    /// Copies of the effect values for the other user. Each effect method writes these whenever
    /// user is anything but 0, so any nonzero user lands here, not just 1. The table lookups still
    /// use the one item level that both users share.
    /// </summary>
    [NonSerialized]
    public ObscuredFloat taurusScoreRate2 = 1f;
    [NonSerialized]
    public ObscuredFloat geminiCoinPlusRate2 = 1f;
    [NonSerialized]
    public ObscuredFloat virgoFeverTimePlus2 = 0f;
    [NonSerialized]
    public ObscuredFloat aquariusHealingRate2 = 1f;
    [NonSerialized]
    public ObscuredFloat piscesCoinPlusRate2 = 1f;
    [NonSerialized]
    public ObscuredFloat piscesScoreRate2 = 1f;
    [NonSerialized]
    public ObscuredFloat piscesHealingRate2 = 1f;
    /// <summary>
    /// Per-level effect tables with eleven entries each, indexed by items[...].level, so an item
    /// level above 10 throws IndexOutOfRangeException. SetXMLValue fills each table from its item's
    /// XML node, and entries the XML does not supply keep their default value.
    /// </summary>
    [NonSerialized]
    public readonly ObscuredFloat[] taurusScoreRateLevel = new ObscuredFloat[11];
    /// <summary>
    /// Coin rates per Gemini level. Entry 0 also serves as the value GeminiCoroutine restores when
    /// its timer ends, so the XML's first Gemini CoinRate sets the off state as well as level 0.
    /// </summary>
    [NonSerialized]
    public readonly ObscuredFloat[] geminiCoinRateLevel = new ObscuredFloat[11];
    [NonSerialized]
    public readonly ObscuredFloat[] virgoFeverTimePlusLevel = new ObscuredFloat[11];
    /// <summary>
    /// Whole-number destroy counts per Libra level. They are parsed with int.Parse because they
    /// bound Libra's loop.
    /// </summary>
    [NonSerialized]
    public readonly ObscuredInt[] libraDestroyCountLevel = new ObscuredInt[11];
    /// <summary>
    /// Blast delays in seconds per Scorpius level. ScorpiusCoroutine uses them as WaitForSeconds
    /// durations.
    /// </summary>
    [NonSerialized]
    public readonly ObscuredFloat[] scorpiusExplosionTimeLevel = new ObscuredFloat[11];
    /// <summary>
    /// Healing rates per Aquarius level. Entry 0 is also the value AquariusCoroutine restores when
    /// its timer ends.
    /// </summary>
    [NonSerialized]
    public readonly ObscuredFloat[] aquariusHealingRateLevel = new ObscuredFloat[11];
    [NonSerialized]
    public readonly ObscuredFloat[] piscesCoinRateLevel = new ObscuredFloat[11];
    [NonSerialized]
    public readonly ObscuredFloat[] piscesScoreRateLevel = new ObscuredFloat[11];
    [NonSerialized]
    public readonly ObscuredFloat[] piscesHealingRateLevel = new ObscuredFloat[11];
    /// <summary>
    /// Seconds left on user 0's Gemini boost. Gemini loads it from geminiHoldingTimeLevel, and
    /// GeminiCoroutine subtracts Time.deltaTime once per frame until it is no longer positive.
    /// </summary>
    [NonSerialized]
    public ObscuredFloat geminiHoldingTimer = 0f;
    /// <summary>
    /// Seconds left on user 0's Leo ban suspension. While it stays positive, LeoCoroutine keeps
    /// starting new links and RandomBan is not restarted.
    /// </summary>
    [NonSerialized]
    public ObscuredFloat leoHoldingTimer = 0f;
    /// <summary>
    /// Seconds left on user 0's Aquarius healing boost, counted down by AquariusCoroutine in the
    /// same way as the Gemini timer.
    /// </summary>
    [NonSerialized]
    public ObscuredFloat aquariusHoldingTimer = 0f;
    /// <summary>
    /// Timers for the other user. GeminiCoroutine2, LeoCoroutine2 and AquariusCoroutine2 count them
    /// down, each under its own coroutine name so both users can run at once.
    /// </summary>
    [NonSerialized]
    public ObscuredFloat geminiHoldingTimer2 = 0f;
    [NonSerialized]
    public ObscuredFloat leoHoldingTimer2 = 0f;
    [NonSerialized]
    public ObscuredFloat aquariusHoldingTimer2 = 0f;
    /// <summary>
    /// Effect durations in seconds per level for Gemini, Leo and Aquarius. The timer is decremented
    /// once before the first check, so an entry of 0 or less still keeps the effect for one frame.
    /// </summary>
    [NonSerialized]
    public readonly ObscuredFloat[] geminiHoldingTimeLevel = new ObscuredFloat[11];
    [NonSerialized]
    public readonly ObscuredFloat[] leoHoldingTimeLevel = new ObscuredFloat[11];
    [NonSerialized]
    public readonly ObscuredFloat[] aquariusHoldingTimeLevel = new ObscuredFloat[11];
    /// <summary>
    /// Items in the saved selection slots, in slot order with empty slots skipped, so it holds zero
    /// to three entries. SelectedItemInit fills it and selectedItems2 from the same saved string.
    /// </summary>
    public List<ItemInfo> selectedItems = new List<ItemInfo>();
    /// <summary>
    /// Selection list for the other user. SelectedItemInit clears it and fills it with the same
    /// items, in the same order, as selectedItems.
    /// </summary>
    public List<ItemInfo> selectedItems2 = new List<ItemInfo>();
    /// <summary>
    /// Three flags for user 0, all false at start. The other user has a separate array of the same
    /// size below.
    /// </summary>
    [NonSerialized]
    public ObscuredBool[] disposableItem = { false, false, false };
    [NonSerialized]
    public ObscuredBool[] disposableItem2 = { false, false, false };

    /// <summary>
    /// Returns the record at index without a range check. index must be a ZODIAC value below END,
    /// or the array access throws.
    /// </summary>
    public ItemInfo GetItem(int index)
    {
        return items[index];
    }

    /// <summary>
    /// Turns itemLevel into a colon-separated string in ZODIAC order, which ItemLevelAdd saves
    /// under the ItemLevel key. Each level is formatted with the 00 pattern, so levels 3, 0 and 10
    /// become 03:00:10. It reads itemLevel rather than items[...].level, so a locked item still
    /// saves its stored level.
    /// </summary>
    public ObscuredString GetItemLevelString()
    {
        StringBuilder readValue = new StringBuilder();

        for (ZODIAC index = ZODIAC.ARIES; index < ZODIAC.END; index++)
        {
            // Each field is followed by a colon, and the last colon is trimmed after the loop.
            readValue.AppendFormat("{0:00}:", itemLevel[(int)index]);
        }

        // Drops the trailing colon. This needs at least one appended field, because on an empty
        // builder Length - 1 is -1 and Remove throws.
        readValue.Remove(readValue.Length - 1, 1);
        // The string converts implicitly to ObscuredString on return.
        return readValue.ToString();
    }

    /// <summary>
    /// Stores the caller's array itself, not a copy, so ItemLevelAdd's increments show up in it. It
    /// needs at least one entry per ZODIAC value and must be set before ItemInit,
    /// GetItemLevelString or ItemLevelAdd.
    /// </summary>
    public void SetItemLevelArray(ObscuredInt[] array)
    {
        itemLevel = array;
    }

    /// <summary>
    /// Builds every item record from the saved levels and the tables. SetItemLevelArray and
    /// SetXMLValue must run first, because this reads itemLevel and ItemSetting reads the cost and
    /// rate tables.
    /// </summary>
    public void ItemInit()
    {
        for (var i = ZODIAC.ARIES; i < ZODIAC.END; i++)
        {
            var index = (int)i;
            items[index].itemIndex = index;
            items[index].zodiacName = i.ToString();
            items[index].itemIcon = itemSprite[index];
            items[index].itemLockIcon = itemLockSprite[index];

            // Items unlock with stage progress: item i keeps its saved level only when i is at
            // most GetMaxStage() - 1. With a max stage of 3, items 0, 1 and 2 take their saved
            // levels and every later item gets 0.
            if (index <= Singleton<User>.Instance.GetMaxStage() - 1)
            {
                items[index].level = itemLevel[index];
            }
            else
            {
                // Locked items show level 0 in their record, while itemLevel keeps the stored
                // value.
                items[index].level = 0;
            }

            // Must come after the level assignment, because ItemSetting looks up cost and spawn
            // rate for the level just chosen.
            ItemSetting(index);
        }
    }

    /// <summary>
    /// Rebuilds both selection lists from the SelectedItem preference, which holds three
    /// colon-separated item indexes with -1 for an empty slot. Clearing first means a repeated call
    /// does not add entries twice. It should follow ItemInit so the records it adds are already
    /// filled in.
    /// </summary>
    public void SelectedItemInit()
    {
        selectedItems.Clear();
        selectedItems2.Clear();

        if (ObscuredPrefs.HasKey("SelectedItem"))
        {
            var readValue = ObscuredPrefs.GetString("SelectedItem");
            // StringParserToInt splits the saved text on the colon. For the string 2:-1:5 the
            // slots are 2, -1 and 5, which adds items 2 and 5 to each list.
            var slots = Singleton<Manager>.Instance.StringParserToInt(readValue, ':');

            // Any slot count other than three is treated as malformed: the lists stay empty and
            // the preference is rewritten with three empty slots.
            if (slots.Length == 3)
            {
                for (int i = 0; i < slots.Length; i++)
                {
                    // -1 marks an empty slot. Every other value is used directly as an index into
                    // items, so it must lie between 0 and END - 1.
                    if (slots[i] != -1)
                    {
                        selectedItems.Add(items[slots[i]]);
                        selectedItems2.Add(items[slots[i]]);
                    }
                }
            }
            else
            {
                // Overwrites a malformed value, so the next load finds three empty slots and both
                // lists stay empty.
                ObscuredPrefs.SetString("SelectedItem", "-1:-1:-1");
            }
        }
        else
        {
            // Creates the key on first run with all three slots empty, so later reads always find
            // a well-formed value.
            ObscuredPrefs.SetString("SelectedItem", "-1:-1:-1");
        }
    }

    /// <summary>
    /// Copies the upgrade cost and spawn rate for the item's current level from the tables. For
    /// item 2 at level 4 it reads itemUpgradeCosts[2][4] and itemSpawnRates[2][4]. A level outside
    /// 0 to 10 throws, because each row has eleven entries.
    /// </summary>
    public void ItemSetting(int itemIndex)
    {
        var index = (int)items[itemIndex].level;
        items[itemIndex].upgradeCost = itemUpgradeCosts[itemIndex][index];
        items[itemIndex].spawnRate = itemSpawnRates[itemIndex][index];
    }

    /// <summary>
    /// Raises one item's level in both the record and the saved array and refreshes its cost and
    /// rate. It then saves the full level string under ItemLevel and calls SetItemLevel on
    /// ServerInterface_Secure. Nothing here caps the level, so the caller must keep it below 10: at
    /// 10, ItemSetting would index past the eleven-entry tables and throw before anything is saved.
    /// </summary>
    public void ItemLevelAdd(int itemIndex)
    {
        items[itemIndex].level++;
        itemLevel[itemIndex]++;
        // Must follow both increments so the new level's cost and rate are used.
        ItemSetting(itemIndex);

        // Built from itemLevel, which was just incremented, so the saved string already has the
        // new level.
        string levelString = GetItemLevelString();

        ObscuredPrefs.SetString("ItemLevel", levelString);
        // Runs after the local save, so the preference is already written whatever SetItemLevel
        // does.
        Singleton<ServerInterface_Secure>.Instance.SetItemLevel();
    }

    //牡羊
    public void Aries(string itemName, int user = 0)
    {
        // Aries destroys the blocks that share a face with the tapped cell. itemName carries the
        // cell as x:y:z. Each of the six neighbours one step along an axis is collected when it
        // lies inside the grid, is in workBlockLists and is not in selectedBlockLists, and then
        // all are removed together by TargetDestroy. x and z are bounded by _gridSize and y by
        // _gridLayerSize. Each branch below repeats this for one game mode, and only the first
        // mode whose block manager exists is handled.
        if (Singleton<GameBlockManager>.Instance != null)
        {
            GameBlockManager _gameBlockManager = Singleton<GameBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            // StringParser splits the coordinate string on the colon, and each part must be an
            // integer or int.Parse throws FormatException. Only the neighbours are range-checked,
            // so the tapped cell itself must lie inside the grid.
            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int y = int.Parse(temp[1]);
            int z = int.Parse(temp[2]);
            BlockComponents tempBlock;
            
            // Worked example on a grid of size 4 with 5 layers, tapped at 0:2:3. The x - 1 and z +
            // 1 neighbours fall outside and are skipped, leaving x + 1, y - 1, y + 1 and z - 1, so
            // at most four blocks are destroyed.
            if (x > 0)
            {
                tempBlock = _gameBlockManager.blocks[x - 1, y, z];
                
                // Only blocks in workBlockLists are taken, and TargetDestroy moves each block it
                // removes out of that list, so a cleared cell is never collected twice. Blocks in
                // selectedBlockLists are skipped so the chain being drawn is left alone.
                if (_gameBlockManager.workBlockLists.Contains(tempBlock) && !_gameBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (x < _gameBlockManager._gridSize - 1)
            {
                tempBlock = _gameBlockManager.blocks[x + 1, y, z];
                
                if (_gameBlockManager.workBlockLists.Contains(tempBlock) && !_gameBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (y > 0)
            {
                tempBlock = _gameBlockManager.blocks[x, y - 1, z];
                
                if (_gameBlockManager.workBlockLists.Contains(tempBlock) && !_gameBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            // The vertical axis is bounded by the layer count, not the grid size, because the
            // board can have a different number of layers than columns.
            if (y < _gameBlockManager._gridLayerSize - 1)
            {
                tempBlock = _gameBlockManager.blocks[x, y + 1, z];
                
                if (_gameBlockManager.workBlockLists.Contains(tempBlock) && !_gameBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (z > 0)
            {
                tempBlock = _gameBlockManager.blocks[x, y, z - 1];
                
                if (_gameBlockManager != null && _gameBlockManager.workBlockLists.Contains(tempBlock) && !_gameBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (z < _gameBlockManager._gridSize - 1)
            {
                tempBlock = _gameBlockManager.blocks[x, y, z + 1];
                
                if (_gameBlockManager != null && _gameBlockManager.workBlockLists.Contains(tempBlock) && !_gameBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            // One call for the whole set, so HpIncrease receives the number of neighbours found,
            // or 0 when none qualified.
            TargetDestroy(target);
        }
        else if (Singleton<ChallengeBlockManager>.Instance != null)
        {
            // Challenge mode runs the same neighbour search. TargetDestroy tests the block
            // managers in the same order, so it lands on this same board.
            ChallengeBlockManager _challengeBlockManager = Singleton<ChallengeBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int y = int.Parse(temp[1]);
            int z = int.Parse(temp[2]);
            BlockComponents tempBlock;
            
            if (x > 0)
            {
                tempBlock = _challengeBlockManager.blocks[x - 1, y, z];
                
                if (_challengeBlockManager.workBlockLists.Contains(tempBlock) && !_challengeBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (x < _challengeBlockManager._gridSize - 1)
            {
                tempBlock = _challengeBlockManager.blocks[x + 1, y, z];
                
                if (_challengeBlockManager.workBlockLists.Contains(tempBlock) && !_challengeBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (y > 0)
            {
                tempBlock = _challengeBlockManager.blocks[x, y - 1, z];
                
                if (_challengeBlockManager.workBlockLists.Contains(tempBlock) && !_challengeBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (y < _challengeBlockManager._gridLayerSize - 1)
            {
                tempBlock = _challengeBlockManager.blocks[x, y + 1, z];
                
                if (_challengeBlockManager.workBlockLists.Contains(tempBlock) && !_challengeBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (z > 0)
            {
                tempBlock = _challengeBlockManager.blocks[x, y, z - 1];
                
                if (_challengeBlockManager != null && _challengeBlockManager.workBlockLists.Contains(tempBlock) && !_challengeBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (z < _challengeBlockManager._gridSize - 1)
            {
                tempBlock = _challengeBlockManager.blocks[x, y, z + 1];

                if (_challengeBlockManager.workBlockLists.Contains(tempBlock) && !_challengeBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            // HpIncrease for this set goes to ChallengeManager, through TargetDestroy's matching
            // branch.
            TargetDestroy(target);
        }
        else if (Singleton<SuddenDeathBlockManager>.Instance != null)
        {
            // Sudden Death mode follows the same rules, and TargetDestroy passes the count to
            // SuddenDeathManager.HpIncrease.
            SuddenDeathBlockManager _suddenDeathBlockManager = Singleton<SuddenDeathBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int y = int.Parse(temp[1]);
            int z = int.Parse(temp[2]);
            BlockComponents tempBlock;
            
            if (x > 0)
            {
                tempBlock = _suddenDeathBlockManager.blocks[x - 1, y, z];
                
                if (_suddenDeathBlockManager.workBlockLists.Contains(tempBlock) && !_suddenDeathBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (x < _suddenDeathBlockManager._gridSize - 1)
            {
                tempBlock = _suddenDeathBlockManager.blocks[x + 1, y, z];
                
                if (_suddenDeathBlockManager.workBlockLists.Contains(tempBlock) && !_suddenDeathBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (y > 0)
            {
                tempBlock = _suddenDeathBlockManager.blocks[x, y - 1, z];
                
                if (_suddenDeathBlockManager.workBlockLists.Contains(tempBlock) && !_suddenDeathBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (y < _suddenDeathBlockManager._gridLayerSize - 1)
            {
                tempBlock = _suddenDeathBlockManager.blocks[x, y + 1, z];
                
                if (_suddenDeathBlockManager.workBlockLists.Contains(tempBlock) && !_suddenDeathBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (z > 0)
            {
                tempBlock = _suddenDeathBlockManager.blocks[x, y, z - 1];
                
                if (_suddenDeathBlockManager.workBlockLists.Contains(tempBlock) && !_suddenDeathBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (z < _suddenDeathBlockManager._gridSize - 1)
            {
                tempBlock = _suddenDeathBlockManager.blocks[x, y, z + 1];
                
                if (_suddenDeathBlockManager.workBlockLists.Contains(tempBlock) && !_suddenDeathBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<DoubleStepBlockManager>.Instance != null)
        {
            // Double Step mode runs the same six-neighbour search on DoubleStepBlockManager's
            // grid.
            DoubleStepBlockManager _doubleStepBlockManager = Singleton<DoubleStepBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int y = int.Parse(temp[1]);
            int z = int.Parse(temp[2]);
            BlockComponents tempBlock;
            
            if (x > 0)
            {
                tempBlock = _doubleStepBlockManager.blocks[x - 1, y, z];
                
                if (_doubleStepBlockManager.workBlockLists.Contains(tempBlock) && !_doubleStepBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (x < _doubleStepBlockManager._gridSize - 1)
            {
                tempBlock = _doubleStepBlockManager.blocks[x + 1, y, z];
                
                if (_doubleStepBlockManager.workBlockLists.Contains(tempBlock) && !_doubleStepBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (y > 0)
            {
                tempBlock = _doubleStepBlockManager.blocks[x, y - 1, z];
                
                if (_doubleStepBlockManager.workBlockLists.Contains(tempBlock) && !_doubleStepBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (y < _doubleStepBlockManager._gridLayerSize - 1)
            {
                tempBlock = _doubleStepBlockManager.blocks[x, y + 1, z];
                
                if (_doubleStepBlockManager.workBlockLists.Contains(tempBlock) && !_doubleStepBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (z > 0)
            {
                tempBlock = _doubleStepBlockManager.blocks[x, y, z - 1];
                
                if (_doubleStepBlockManager.workBlockLists.Contains(tempBlock) && !_doubleStepBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (z < _doubleStepBlockManager._gridSize - 1)
            {
                tempBlock = _doubleStepBlockManager.blocks[x, y, z + 1];
                
                if (_doubleStepBlockManager.workBlockLists.Contains(tempBlock) && !_doubleStepBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<NoMercyBlockManager>.Instance != null)
        {
            // No Mercy mode runs the same search. Its block manager's lists decide which
            // neighbours are in play and which are selected.
            NoMercyBlockManager _noMercyBlockManager = Singleton<NoMercyBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int y = int.Parse(temp[1]);
            int z = int.Parse(temp[2]);
            BlockComponents tempBlock;
            
            if (x > 0)
            {
                tempBlock = _noMercyBlockManager.blocks[x - 1, y, z];
                
                if (_noMercyBlockManager.workBlockLists.Contains(tempBlock) && !_noMercyBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (x < _noMercyBlockManager._gridSize - 1)
            {
                tempBlock = _noMercyBlockManager.blocks[x + 1, y, z];
                
                if (_noMercyBlockManager.workBlockLists.Contains(tempBlock) && !_noMercyBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (y > 0)
            {
                tempBlock = _noMercyBlockManager.blocks[x, y - 1, z];
                
                if (_noMercyBlockManager.workBlockLists.Contains(tempBlock) && !_noMercyBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (y < _noMercyBlockManager._gridLayerSize - 1)
            {
                tempBlock = _noMercyBlockManager.blocks[x, y + 1, z];
                
                if (_noMercyBlockManager.workBlockLists.Contains(tempBlock) && !_noMercyBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (z > 0)
            {
                tempBlock = _noMercyBlockManager.blocks[x, y, z - 1];
                
                if (_noMercyBlockManager.workBlockLists.Contains(tempBlock) && !_noMercyBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (z < _noMercyBlockManager._gridSize - 1)
            {
                tempBlock = _noMercyBlockManager.blocks[x, y, z + 1];
                
                if (_noMercyBlockManager.workBlockLists.Contains(tempBlock) && !_noMercyBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<OffBeatBlockManager>.Instance != null)
        {
            // Off Beat mode runs the same search on OffBeatBlockManager.
            OffBeatBlockManager _offBeatBlockManager = Singleton<OffBeatBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int y = int.Parse(temp[1]);
            int z = int.Parse(temp[2]);
            BlockComponents tempBlock;
            
            if (x > 0)
            {
                tempBlock = _offBeatBlockManager.blocks[x - 1, y, z];
                
                if (_offBeatBlockManager.workBlockLists.Contains(tempBlock) && !_offBeatBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (x < _offBeatBlockManager._gridSize - 1)
            {
                tempBlock = _offBeatBlockManager.blocks[x + 1, y, z];
                
                if (_offBeatBlockManager.workBlockLists.Contains(tempBlock) && !_offBeatBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (y > 0)
            {
                tempBlock = _offBeatBlockManager.blocks[x, y - 1, z];
                
                if (_offBeatBlockManager.workBlockLists.Contains(tempBlock) && !_offBeatBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (y < _offBeatBlockManager._gridLayerSize - 1)
            {
                tempBlock = _offBeatBlockManager.blocks[x, y + 1, z];
                
                if (_offBeatBlockManager.workBlockLists.Contains(tempBlock) && !_offBeatBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (z > 0)
            {
                tempBlock = _offBeatBlockManager.blocks[x, y, z - 1];
                
                if (_offBeatBlockManager.workBlockLists.Contains(tempBlock) && !_offBeatBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (z < _offBeatBlockManager._gridSize - 1)
            {
                tempBlock = _offBeatBlockManager.blocks[x, y, z + 1];
                
                if (_offBeatBlockManager.workBlockLists.Contains(tempBlock) && !_offBeatBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<DontStopBlockManager>.Instance != null)
        {
            // Don't Stop mode runs the same search on DontStopBlockManager, the last single-board
            // mode checked before VS.
            DontStopBlockManager _dontStopBlockManager = Singleton<DontStopBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int y = int.Parse(temp[1]);
            int z = int.Parse(temp[2]);
            BlockComponents tempBlock;
            
            if (x > 0)
            {
                tempBlock = _dontStopBlockManager.blocks[x - 1, y, z];
                
                if (_dontStopBlockManager.workBlockLists.Contains(tempBlock) && !_dontStopBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (x < _dontStopBlockManager._gridSize - 1)
            {
                tempBlock = _dontStopBlockManager.blocks[x + 1, y, z];
                
                if (_dontStopBlockManager.workBlockLists.Contains(tempBlock) && !_dontStopBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (y > 0)
            {
                tempBlock = _dontStopBlockManager.blocks[x, y - 1, z];
                
                if (_dontStopBlockManager.workBlockLists.Contains(tempBlock) && !_dontStopBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (y < _dontStopBlockManager._gridLayerSize - 1)
            {
                tempBlock = _dontStopBlockManager.blocks[x, y + 1, z];
                
                if (_dontStopBlockManager.workBlockLists.Contains(tempBlock) && !_dontStopBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (z > 0)
            {
                tempBlock = _dontStopBlockManager.blocks[x, y, z - 1];
                
                if (_dontStopBlockManager.workBlockLists.Contains(tempBlock) && !_dontStopBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (z < _dontStopBlockManager._gridSize - 1)
            {
                tempBlock = _dontStopBlockManager.blocks[x, y, z + 1];
                
                if (_dontStopBlockManager.workBlockLists.Contains(tempBlock) && !_dontStopBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<VSBlockManager>.Instance != null)
        {
            // VS mode keeps one board per player. blocks, workBlockLists and selectedBlockLists
            // are indexed by user while the grid sizes are shared, so the coordinate is read on
            // that player's board.
            VSBlockManager _vsBlockManager = Singleton<VSBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int y = int.Parse(temp[1]);
            int z = int.Parse(temp[2]);
            BlockComponents tempBlock;
            
            if (x > 0)
            {
                // blocks[user] is that player's three-dimensional grid, so x, y and z follow the
                // same bounds as in the single-board modes.
                tempBlock = _vsBlockManager.blocks[user][x - 1, y, z];
                
                if (_vsBlockManager.workBlockLists[user].Contains(tempBlock) && !_vsBlockManager.selectedBlockLists[user].Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (x < _vsBlockManager._gridSize - 1)
            {
                tempBlock = _vsBlockManager.blocks[user][x + 1, y, z];
                
                if (_vsBlockManager.workBlockLists[user].Contains(tempBlock) && !_vsBlockManager.selectedBlockLists[user].Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (y > 0)
            {
                tempBlock = _vsBlockManager.blocks[user][x, y - 1, z];
                
                if (_vsBlockManager.workBlockLists[user].Contains(tempBlock) && !_vsBlockManager.selectedBlockLists[user].Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (y < _vsBlockManager._gridLayerSize - 1)
            {
                tempBlock = _vsBlockManager.blocks[user][x, y + 1, z];
                
                if (_vsBlockManager.workBlockLists[user].Contains(tempBlock) && !_vsBlockManager.selectedBlockLists[user].Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (z > 0)
            {
                tempBlock = _vsBlockManager.blocks[user][x, y, z - 1];
                
                if (_vsBlockManager.workBlockLists[user].Contains(tempBlock) && !_vsBlockManager.selectedBlockLists[user].Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            if (z < _vsBlockManager._gridSize - 1)
            {
                tempBlock = _vsBlockManager.blocks[user][x, y, z + 1];
                
                if (_vsBlockManager.workBlockLists[user].Contains(tempBlock) && !_vsBlockManager.selectedBlockLists[user].Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            // Passing user makes TargetDestroy update that player's lists and call HpIncrease for
            // that player.
            TargetDestroy(target, user);
        }
    }

    //金牛
    public void Taurus(int user = 0)
    {
        // Sets the score multiplier for user 0, or the copy for any other user, from the current
        // Taurus level. At Taurus level 2 the value becomes taurusScoreRateLevel[2]. There is no
        // timer, and this class never resets the value.
        if (user == 0)
        {
            taurusScoreRate = taurusScoreRateLevel[items[(int)ZODIAC.TAURUS].level];
        }
        else
        {
            taurusScoreRate2 = taurusScoreRateLevel[items[(int)ZODIAC.TAURUS].level];
        }
    }

    //雙子
    public void Gemini(int user = 0)
    {
        // Starts or restarts the timed coin boost. The running chain is stopped by name first, so
        // a second use resets the timer to the full duration instead of leaving two countdowns on
        // the same field. StopCoroutine with a string only stops coroutines started with the
        // string overload, which is why every StartCoroutine here passes the method name.
        if(user == 0)
        {
            StopCoroutine("GeminiCoroutine");

            geminiHoldingTimer = geminiHoldingTimeLevel[items[(int)ZODIAC.GEMINI].level];
            // StartCoroutine runs the coroutine up to its first yield at once, so the boost is
            // applied and this frame's Time.deltaTime subtracted during this call.
            StartCoroutine("GeminiCoroutine");
        }
        else
        {
            StopCoroutine("GeminiCoroutine2");

            geminiHoldingTimer2 = geminiHoldingTimeLevel[items[(int)ZODIAC.GEMINI].level];
            StartCoroutine("GeminiCoroutine2");
        }
    }

    /// <summary>
    /// One link of a per-frame countdown: apply the boost, subtract this frame's time, wait one
    /// frame, then either start a fresh link or end. Worked example: 0.05 s left at 0.02 s per
    /// frame leaves 0.03, then 0.01, then -0.01. The boost holds for three frames, and then the
    /// rate is set to entry 0 of geminiCoinRateLevel.
    /// </summary>
    IEnumerator GeminiCoroutine()
    {
        // Reapplied every frame from the current level, so a level change during the boost takes
        // effect on the next frame.
        geminiCoinPlusRate = geminiCoinRateLevel[items[(int)ZODIAC.GEMINI].level];
        geminiHoldingTimer -= Time.deltaTime;

        yield return null;

        if(geminiHoldingTimer > 0)
        {
            // Starts a new link instead of looping, so Gemini's StopCoroutine("GeminiCoroutine")
            // always finds the current link by name.
            StartCoroutine("GeminiCoroutine");
        }
        else
        {
            // Ends the boost by loading entry 0 of the table, not the field's initial value of 1.
            geminiCoinPlusRate = geminiCoinRateLevel[0];
        }
    }

    /// <summary>
    /// Countdown for the other user. It works the same way but writes geminiCoinPlusRate2 and
    /// geminiHoldingTimer2, and runs under its own name so both users' boosts can overlap.
    /// </summary>
    IEnumerator GeminiCoroutine2()
    {
        geminiCoinPlusRate2 = geminiCoinRateLevel[items[(int)ZODIAC.GEMINI].level];
        geminiHoldingTimer2 -= Time.deltaTime;

        yield return null;

        if (geminiHoldingTimer2 > 0)
        {
            StartCoroutine("GeminiCoroutine2");
        }
        else
        {
            geminiCoinPlusRate2 = geminiCoinRateLevel[0];
        }
    }

    //巨蟹
    public void Cancer(string itemName, int user = 0)
    {
        // Cancer destroys the vertical column through the tapped cell. Only the x and z parts of
        // itemName are parsed, and every layer from 0 to _gridLayerSize - 1 is checked. The tapped
        // cell lies in that column, so it is included when it is in play and not selected. With 5
        // layers, at most five blocks go into one TargetDestroy call.
        if (Singleton<GameBlockManager>.Instance != null)
        {
            GameBlockManager _gameBlockManager = Singleton<GameBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int z = int.Parse(temp[2]);
            
            // The layer index covers the whole height, but x and z are not checked, so they must
            // already lie inside the grid.
            for (int y = 0; y < _gameBlockManager._gridLayerSize; y++)
            {
                BlockComponents tempBlock = _gameBlockManager.blocks[x, y, z];
                
                if (_gameBlockManager.workBlockLists.Contains(tempBlock) && !_gameBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            // One TargetDestroy call for the column, so HpIncrease receives the number of blocks
            // found on it.
            TargetDestroy(target);
        }
        else if (Singleton<ChallengeBlockManager>.Instance != null)
        {
            // Challenge mode sweeps the same column on ChallengeBlockManager's grid.
            ChallengeBlockManager _challengeBlockManager = Singleton<ChallengeBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int z = int.Parse(temp[2]);
            
            for (int y = 0; y < _challengeBlockManager._gridLayerSize; y++)
            {
                BlockComponents tempBlock = _challengeBlockManager.blocks[x, y, z];
                
                if (_challengeBlockManager.workBlockLists.Contains(tempBlock) && !_challengeBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<SuddenDeathBlockManager>.Instance != null)
        {
            // Sudden Death mode sweeps the same column, checking membership in
            // SuddenDeathBlockManager's lists.
            SuddenDeathBlockManager _suddenDeathBlockManager = Singleton<SuddenDeathBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int z = int.Parse(temp[2]);
            
            for (int y = 0; y < _suddenDeathBlockManager._gridLayerSize; y++)
            {
                BlockComponents tempBlock = _suddenDeathBlockManager.blocks[x, y, z];
                
                if (_suddenDeathBlockManager.workBlockLists.Contains(tempBlock) && !_suddenDeathBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<DoubleStepBlockManager>.Instance != null)
        {
            // Double Step mode sweeps the same column on DoubleStepBlockManager.
            DoubleStepBlockManager _doubleStepBlockManager = Singleton<DoubleStepBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int z = int.Parse(temp[2]);
            
            for (int y = 0; y < _doubleStepBlockManager._gridLayerSize; y++)
            {
                BlockComponents tempBlock = _doubleStepBlockManager.blocks[x, y, z];
                
                if (_doubleStepBlockManager.workBlockLists.Contains(tempBlock) && !_doubleStepBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<NoMercyBlockManager>.Instance != null)
        {
            // No Mercy mode sweeps the same column on NoMercyBlockManager.
            NoMercyBlockManager _noMercyBlockManager = Singleton<NoMercyBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int z = int.Parse(temp[2]);
            
            for (int y = 0; y < _noMercyBlockManager._gridLayerSize; y++)
            {
                BlockComponents tempBlock = _noMercyBlockManager.blocks[x, y, z];
                
                if (_noMercyBlockManager.workBlockLists.Contains(tempBlock) && !_noMercyBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<OffBeatBlockManager>.Instance != null)
        {
            // Off Beat mode sweeps the same column on OffBeatBlockManager.
            OffBeatBlockManager _offBeatBlockManager = Singleton<OffBeatBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int z = int.Parse(temp[2]);
            
            for (int y = 0; y < _offBeatBlockManager._gridLayerSize; y++)
            {
                BlockComponents tempBlock = _offBeatBlockManager.blocks[x, y, z];
                
                if (_offBeatBlockManager.workBlockLists.Contains(tempBlock) && !_offBeatBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<DontStopBlockManager>.Instance != null)
        {
            // Don't Stop mode sweeps the same column on DontStopBlockManager.
            DontStopBlockManager _dontStopBlockManager = Singleton<DontStopBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int z = int.Parse(temp[2]);
            
            for (int y = 0; y < _dontStopBlockManager._gridLayerSize; y++)
            {
                BlockComponents tempBlock = _dontStopBlockManager.blocks[x, y, z];
                
                if (_dontStopBlockManager.workBlockLists.Contains(tempBlock) && !_dontStopBlockManager.selectedBlockLists.Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<VSBlockManager>.Instance != null)
        {
            // In VS the column is taken from the given player's board. The layer count is shared
            // by both boards.
            VSBlockManager _vsBlockManager = Singleton<VSBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int z = int.Parse(temp[2]);
            
            for (int y = 0; y < _vsBlockManager._gridLayerSize; y++)
            {
                BlockComponents tempBlock = _vsBlockManager.blocks[user][x, y, z];
                
                if (_vsBlockManager.workBlockLists[user].Contains(tempBlock) && !_vsBlockManager.selectedBlockLists[user].Contains(tempBlock))
                {
                    target.Add(tempBlock);
                }
            }

            // user routes the removal and the HpIncrease call to that player.
            TargetDestroy(target, user);
        }
    }

    //獅子
    public void Leo(int user = 0)
    {
        // Leo suspends the mode's RandomBan for a level-based time. When the mode has a ban order,
        // it ends the current ban, stops the manager's RandomBan coroutine and fades both warning
        // targets out. It then restarts LeoCoroutine, whose end restarts RandomBan. The mode is
        // found by testing the mode managers (GameManager and the rest), not the block managers,
        // in the same order the block methods use.
        if (Singleton<GameManager>.Instance != null)
        {
            GameManager _gameManager = Singleton<GameManager>.Instance;
            // An empty banOrder skips the ban reset, but in this single-board branch the Leo timer
            // still starts below.
            if (_gameManager.banOrder.Length > 0)
            {
                // Setting banBlock to NONE and calling ClearBan ends the ban in force now.
                // Stopping RandomBan keeps a new ban from being chosen until LeoCoroutine starts
                // it again.
                _gameManager.banBlock = Block.NONE;
                _gameManager.ClearBan();
                _gameManager.StopCoroutine("RandomBan");
                // Killing the warning tweens first removes any fade already running on those
                // targets, so the new one-second linear fade to 0 is the only tween on them.
                DOTween.Kill(_gameManager.warning[0]);
                DOTween.Kill(_gameManager.warning[1]);
                _gameManager.warning[0].DOFade(0f, 1f).SetEase(Ease.Linear);
                _gameManager.warning[1].DOFade(0f, 1f).SetEase(Ease.Linear);
            }

            // Stopping the old countdown by name before reloading the timer makes a repeated use
            // restart the full duration instead of adding a second countdown on leoHoldingTimer.
            StopCoroutine("LeoCoroutine");
            leoHoldingTimer = leoHoldingTimeLevel[items[(int)ZODIAC.LEO].level];
            StartCoroutine("LeoCoroutine");
        }
        else if (Singleton<ChallengeManager>.Instance != null)
        {
            // Challenge mode suspends the ban in the same way, through ChallengeManager's fields
            // and its RandomBan coroutine.
            ChallengeManager _challengeManager = Singleton<ChallengeManager>.Instance;
            if (_challengeManager.banOrder.Length > 0)
            {
                _challengeManager.banBlock = Block.NONE;
                _challengeManager.ClearBan();
                _challengeManager.StopCoroutine("RandomBan");
                DOTween.Kill(_challengeManager.warning[0]);
                DOTween.Kill(_challengeManager.warning[1]);
                _challengeManager.warning[0].DOFade(0f, 1f).SetEase(Ease.Linear);
                _challengeManager.warning[1].DOFade(0f, 1f).SetEase(Ease.Linear);
            }

            StopCoroutine("LeoCoroutine");
            leoHoldingTimer = leoHoldingTimeLevel[items[(int)ZODIAC.LEO].level];
            StartCoroutine("LeoCoroutine");
        }
        else if (Singleton<SuddenDeathManager>.Instance != null)
        {
            // Sudden Death mode uses the same suspension steps, applied to SuddenDeathManager.
            SuddenDeathManager _suddenDeathManager = Singleton<SuddenDeathManager>.Instance;
            if (_suddenDeathManager.banOrder.Length > 0)
            {
                _suddenDeathManager.banBlock = Block.NONE;
                _suddenDeathManager.ClearBan();
                _suddenDeathManager.StopCoroutine("RandomBan");
                DOTween.Kill(_suddenDeathManager.warning[0]);
                DOTween.Kill(_suddenDeathManager.warning[1]);
                _suddenDeathManager.warning[0].DOFade(0f, 1f).SetEase(Ease.Linear);
                _suddenDeathManager.warning[1].DOFade(0f, 1f).SetEase(Ease.Linear);
            }

            StopCoroutine("LeoCoroutine");
            leoHoldingTimer = leoHoldingTimeLevel[items[(int)ZODIAC.LEO].level];
            StartCoroutine("LeoCoroutine");
        }
        else if (Singleton<DoubleStepManager>.Instance != null)
        {
            // Double Step mode uses the same suspension steps, applied to DoubleStepManager.
            DoubleStepManager _doubleStepManager = Singleton<DoubleStepManager>.Instance;
            if (_doubleStepManager.banOrder.Length > 0)
            {
                _doubleStepManager.banBlock = Block.NONE;
                _doubleStepManager.ClearBan();
                _doubleStepManager.StopCoroutine("RandomBan");
                DOTween.Kill(_doubleStepManager.warning[0]);
                DOTween.Kill(_doubleStepManager.warning[1]);
                _doubleStepManager.warning[0].DOFade(0f, 1f).SetEase(Ease.Linear);
                _doubleStepManager.warning[1].DOFade(0f, 1f).SetEase(Ease.Linear);
            }

            StopCoroutine("LeoCoroutine");
            leoHoldingTimer = leoHoldingTimeLevel[items[(int)ZODIAC.LEO].level];
            StartCoroutine("LeoCoroutine");
        }
        else if (Singleton<NoMercyManager>.Instance != null)
        {
            // No Mercy mode uses the same suspension steps, applied to NoMercyManager.
            NoMercyManager _noMercyManager = Singleton<NoMercyManager>.Instance;
            if (_noMercyManager.banOrder.Length > 0)
            {
                _noMercyManager.banBlock = Block.NONE;
                _noMercyManager.ClearBan();
                _noMercyManager.StopCoroutine("RandomBan");
                DOTween.Kill(_noMercyManager.warning[0]);
                DOTween.Kill(_noMercyManager.warning[1]);
                _noMercyManager.warning[0].DOFade(0f, 1f).SetEase(Ease.Linear);
                _noMercyManager.warning[1].DOFade(0f, 1f).SetEase(Ease.Linear);
            }

            StopCoroutine("LeoCoroutine");
            leoHoldingTimer = leoHoldingTimeLevel[items[(int)ZODIAC.LEO].level];
            StartCoroutine("LeoCoroutine");
        }
        else if (Singleton<OffBeatManager>.Instance != null)
        {
            // Off Beat mode uses the same suspension steps, applied to OffBeatManager.
            OffBeatManager _offBeatManager = Singleton<OffBeatManager>.Instance;
            if (_offBeatManager.banOrder.Length > 0)
            {
                _offBeatManager.banBlock = Block.NONE;
                _offBeatManager.ClearBan();
                _offBeatManager.StopCoroutine("RandomBan");
                DOTween.Kill(_offBeatManager.warning[0]);
                DOTween.Kill(_offBeatManager.warning[1]);
                _offBeatManager.warning[0].DOFade(0f, 1f).SetEase(Ease.Linear);
                _offBeatManager.warning[1].DOFade(0f, 1f).SetEase(Ease.Linear);
            }

            StopCoroutine("LeoCoroutine");
            leoHoldingTimer = leoHoldingTimeLevel[items[(int)ZODIAC.LEO].level];
            StartCoroutine("LeoCoroutine");
        }
        else if (Singleton<DontStopManager>.Instance != null)
        {
            // Don't Stop mode uses the same suspension steps, applied to DontStopManager.
            DontStopManager _dontStopManager = Singleton<DontStopManager>.Instance;
            if (_dontStopManager.banOrder.Length > 0)
            {
                _dontStopManager.banBlock = Block.NONE;
                _dontStopManager.ClearBan();
                _dontStopManager.StopCoroutine("RandomBan");
                DOTween.Kill(_dontStopManager.warning[0]);
                DOTween.Kill(_dontStopManager.warning[1]);
                _dontStopManager.warning[0].DOFade(0f, 1f).SetEase(Ease.Linear);
                _dontStopManager.warning[1].DOFade(0f, 1f).SetEase(Ease.Linear);
            }

            StopCoroutine("LeoCoroutine");
            leoHoldingTimer = leoHoldingTimeLevel[items[(int)ZODIAC.LEO].level];
            StartCoroutine("LeoCoroutine");
        }
        else if (Singleton<VSManager>.Instance != null)
        {
            // In VS the ban is per player: banBlock and ClearBan take user. User 0 uses
            // RandomBan1, warning1 and LeoCoroutine, and any other user uses RandomBan2, warning2
            // and LeoCoroutine2. Here the timer starts only inside the banOrder check, so with an
            // empty banOrder nothing happens.
            VSManager _vsManager = Singleton<VSManager>.Instance;
            if (_vsManager.banOrder.Length > 0)
            {
                _vsManager.banBlock[user] = Block.NONE;
                _vsManager.ClearBan(user);

                // User 0 pairs with the first set of VS ban names, which LeoCoroutine also
                // restarts when it ends.
                if (user == 0)
                {
                    _vsManager.StopCoroutine("RandomBan1");
                    DOTween.Kill(_vsManager.warning1[0]);
                    DOTween.Kill(_vsManager.warning1[1]);
                    _vsManager.warning1[0].DOFade(0f, 1f).SetEase(Ease.Linear);
                    _vsManager.warning1[1].DOFade(0f, 1f).SetEase(Ease.Linear);

                    StopCoroutine("LeoCoroutine");
                    leoHoldingTimer = leoHoldingTimeLevel[items[(int)ZODIAC.LEO].level];
                    StartCoroutine("LeoCoroutine");
                }
                else
                {
                    _vsManager.StopCoroutine("RandomBan2");
                    DOTween.Kill(_vsManager.warning2[0]);
                    DOTween.Kill(_vsManager.warning2[1]);
                    _vsManager.warning2[0].DOFade(0f, 1f).SetEase(Ease.Linear);
                    _vsManager.warning2[1].DOFade(0f, 1f).SetEase(Ease.Linear);

                    // The other player's countdown runs separately, so each player's suspension
                    // ends on its own.
                    StopCoroutine("LeoCoroutine2");
                    leoHoldingTimer2 = leoHoldingTimeLevel[items[(int)ZODIAC.LEO].level];
                    StartCoroutine("LeoCoroutine2");
                }
            }
        }
    }

    /// <summary>
    /// Counts leoHoldingTimer down by one frame's time per link. When the timer is no longer
    /// positive, it restarts RandomBan on the first mode manager present, checked in the same order
    /// as Leo; in VS this chain belongs to user 0 and restarts RandomBan1. Worked example: 3 s at
    /// 0.5 s per frame leaves 2.5, 2, 1.5, 1, 0.5 and then 0, so the ban resumes after the sixth
    /// decrement.
    /// </summary>
    IEnumerator LeoCoroutine()
    {
        leoHoldingTimer -= Time.deltaTime;

        yield return null;

        // Positive means the suspension continues, so a new link is started by name, which Leo can
        // stop.
        if (leoHoldingTimer > 0)
        {
            StartCoroutine("LeoCoroutine");
        }
        else if (Singleton<GameManager>.Instance != null)
        {
            // RandomBan is started by name on the manager itself, so the manager's
            // StopCoroutine("RandomBan") in Leo can stop it again.
            Singleton<GameManager>.Instance.StartCoroutine("RandomBan");
        }
        else if (Singleton<ChallengeManager>.Instance != null)
        {
            Singleton<ChallengeManager>.Instance.StartCoroutine("RandomBan");
        }
        else if (Singleton<SuddenDeathManager>.Instance != null)
        {
            Singleton<SuddenDeathManager>.Instance.StartCoroutine("RandomBan");
        }
        else if (Singleton<DoubleStepManager>.Instance != null)
        {
            Singleton<DoubleStepManager>.Instance.StartCoroutine("RandomBan");
        }
        else if (Singleton<NoMercyManager>.Instance != null)
        {
            Singleton<NoMercyManager>.Instance.StartCoroutine("RandomBan");
        }
        else if (Singleton<OffBeatManager>.Instance != null)
        {
            Singleton<OffBeatManager>.Instance.StartCoroutine("RandomBan");
        }
        else if (Singleton<DontStopManager>.Instance != null)
        {
            Singleton<DontStopManager>.Instance.StartCoroutine("RandomBan");
        }
        else if (Singleton<VSManager>.Instance != null)
        {
            Singleton<VSManager>.Instance.StartCoroutine("RandomBan1");
        }
    }

    /// <summary>
    /// Countdown for the other VS player. When leoHoldingTimer2 runs out it restarts only
    /// RandomBan2 on VSManager, and it does nothing if VSManager is absent.
    /// </summary>
    IEnumerator LeoCoroutine2()
    {
        leoHoldingTimer2 -= Time.deltaTime;

        yield return null;

        if (leoHoldingTimer2 > 0)
        {
            StartCoroutine("LeoCoroutine2");
        }
        else if (Singleton<VSManager>.Instance != null)
        {
            Singleton<VSManager>.Instance.StartCoroutine("RandomBan2");
        }
    }

    //處女
    public void Virgo(int user = 0)
    {
        // Sets extra fever time from the current Virgo level, for user 0 or else the copy. This is
        // a one-off assignment with no timer or reset.
        if (user == 0)
        {
            virgoFeverTimePlus = virgoFeverTimePlusLevel[items[(int)ZODIAC.VIRGO].level];
        }
        else
        {
            virgoFeverTimePlus2 = virgoFeverTimePlusLevel[items[(int)ZODIAC.VIRGO].level];
        }
    }

    //天秤
    public void Libra(Block block, int user = 0)
    {
        // Libra destroys up to libraDestroyCount random blocks of the given colour, one at a time
        // through the single-block TargetDestroy. Only R, G and B have lists here; any other
        // colour returns after the count is loaded, with nothing destroyed. Each removal drops the
        // block from its colour list and calls HpIncrease(1), so the list shrinks as the loop
        // runs. Worked example: count 3 and 10 red blocks, 2 of them selected, with every pick in
        // play; three blocks are destroyed and the red list falls to 7.
        if (Singleton<GameBlockManager>.Instance != null)
        {
            GameBlockManager _gameBlockManager = Singleton<GameBlockManager>.Instance;
            // Loaded from the Libra level before the colour check, so the field is updated even
            // when the colour has no list.
            libraDestroyCount = libraDestroyCountLevel[items[(int)ZODIAC.LIBRA].level];

            if (block == Block.R)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    // Runs only while the colour list has more blocks than the player's current
                    // chain, so at least one pick lies outside it. Otherwise the loop stops early.
                    if (_gameBlockManager.rBlockLists.Count > _gameBlockManager.selectedBlockLists.Count)
                    {
                        // Random.Range with int bounds excludes the upper bound, so r is always a
                        // valid index into rBlockLists.
                        int r = UnityEngine.Random.Range(0, _gameBlockManager.rBlockLists.Count);

                        // Draws again until the chosen block is not in selectedBlockLists, so a
                        // block in the player's chain is never destroyed.
                        while (_gameBlockManager.selectedBlockLists.Contains(_gameBlockManager.rBlockLists[r]))
                        {
                            r = UnityEngine.Random.Range(0, _gameBlockManager.rBlockLists.Count);
                        }
                        
                        // A pick that is not in workBlockLists still uses up one of the count, so
                        // fewer than libraDestroyCount blocks may be destroyed.
                        if (_gameBlockManager.workBlockLists.Contains(_gameBlockManager.rBlockLists[r]))
                        {
                            // The single-block overload removes the block from rBlockLists at
                            // once, so a later pick cannot choose it again.
                            TargetDestroy(_gameBlockManager.rBlockLists[r]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (block == Block.G)
            {
                // Green follows the same procedure over gBlockLists.
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_gameBlockManager.gBlockLists.Count > _gameBlockManager.selectedBlockLists.Count)
                    {
                        int g = UnityEngine.Random.Range(0, _gameBlockManager.gBlockLists.Count);

                        while (_gameBlockManager.selectedBlockLists.Contains(_gameBlockManager.gBlockLists[g]))
                        {
                            g = UnityEngine.Random.Range(0, _gameBlockManager.gBlockLists.Count);
                        }
                        
                        if (_gameBlockManager.workBlockLists.Contains(_gameBlockManager.gBlockLists[g]))
                        {
                            TargetDestroy(_gameBlockManager.gBlockLists[g]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (block == Block.B)
            {
                // Blue follows the same procedure over bBlockLists.
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_gameBlockManager.bBlockLists.Count > _gameBlockManager.selectedBlockLists.Count)
                    {
                        int b = UnityEngine.Random.Range(0, _gameBlockManager.bBlockLists.Count);

                        while (_gameBlockManager.selectedBlockLists.Contains(_gameBlockManager.bBlockLists[b]))
                        {
                            b = UnityEngine.Random.Range(0, _gameBlockManager.bBlockLists.Count);
                        }
                        
                        if (_gameBlockManager.workBlockLists.Contains(_gameBlockManager.bBlockLists[b]))
                        {
                            TargetDestroy(_gameBlockManager.bBlockLists[b]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                // Yellow and every other block type have no Libra effect.
                return;
            }
        }
        else if (Singleton<ChallengeBlockManager>.Instance != null)
        {
            // Challenge mode uses the same random colour picks on ChallengeBlockManager's lists.
            // Each removal calls ChallengeManager.HpIncrease(1) through TargetDestroy.
            ChallengeBlockManager _challengeBlockManager = Singleton<ChallengeBlockManager>.Instance;
            libraDestroyCount = libraDestroyCountLevel[items[(int)ZODIAC.LIBRA].level];

            if (block == Block.R)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_challengeBlockManager.rBlockLists.Count > _challengeBlockManager.selectedBlockLists.Count)
                    {
                        int r = UnityEngine.Random.Range(0, _challengeBlockManager.rBlockLists.Count);

                        while (_challengeBlockManager.selectedBlockLists.Contains(_challengeBlockManager.rBlockLists[r]))
                        {
                            r = UnityEngine.Random.Range(0, _challengeBlockManager.rBlockLists.Count);
                        }
                        
                        if (_challengeBlockManager.workBlockLists.Contains(_challengeBlockManager.rBlockLists[r]))
                        {
                            TargetDestroy(_challengeBlockManager.rBlockLists[r]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (block == Block.G)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_challengeBlockManager.gBlockLists.Count > _challengeBlockManager.selectedBlockLists.Count)
                    {
                        int g = UnityEngine.Random.Range(0, _challengeBlockManager.gBlockLists.Count);

                        while (_challengeBlockManager.selectedBlockLists.Contains(_challengeBlockManager.gBlockLists[g]))
                        {
                            g = UnityEngine.Random.Range(0, _challengeBlockManager.gBlockLists.Count);
                        }
                        
                        if (_challengeBlockManager.workBlockLists.Contains(_challengeBlockManager.gBlockLists[g]))
                        {
                            TargetDestroy(_challengeBlockManager.gBlockLists[g]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (block == Block.B)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_challengeBlockManager.bBlockLists.Count > _challengeBlockManager.selectedBlockLists.Count)
                    {
                        int b = UnityEngine.Random.Range(0, _challengeBlockManager.bBlockLists.Count);

                        while (_challengeBlockManager.selectedBlockLists.Contains(_challengeBlockManager.bBlockLists[b]))
                        {
                            b = UnityEngine.Random.Range(0, _challengeBlockManager.bBlockLists.Count);
                        }
                        
                        if (_challengeBlockManager.workBlockLists.Contains(_challengeBlockManager.bBlockLists[b]))
                        {
                            TargetDestroy(_challengeBlockManager.bBlockLists[b]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                return;
            }
        }
        else if (Singleton<SuddenDeathBlockManager>.Instance != null)
        {
            // Sudden Death mode draws from SuddenDeathBlockManager's colour lists under the same
            // rules.
            SuddenDeathBlockManager _suddenDeathBlockManager = Singleton<SuddenDeathBlockManager>.Instance;
            libraDestroyCount = libraDestroyCountLevel[items[(int)ZODIAC.LIBRA].level];

            if (block == Block.R)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_suddenDeathBlockManager.rBlockLists.Count > _suddenDeathBlockManager.selectedBlockLists.Count)
                    {
                        int r = UnityEngine.Random.Range(0, _suddenDeathBlockManager.rBlockLists.Count);

                        while (_suddenDeathBlockManager.selectedBlockLists.Contains(_suddenDeathBlockManager.rBlockLists[r]))
                        {
                            r = UnityEngine.Random.Range(0, _suddenDeathBlockManager.rBlockLists.Count);
                        }
                        
                        if (_suddenDeathBlockManager.workBlockLists.Contains(_suddenDeathBlockManager.rBlockLists[r]))
                        {
                            TargetDestroy(_suddenDeathBlockManager.rBlockLists[r]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (block == Block.G)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_suddenDeathBlockManager.gBlockLists.Count > _suddenDeathBlockManager.selectedBlockLists.Count)
                    {
                        int g = UnityEngine.Random.Range(0, _suddenDeathBlockManager.gBlockLists.Count);

                        while (_suddenDeathBlockManager.selectedBlockLists.Contains(_suddenDeathBlockManager.gBlockLists[g]))
                        {
                            g = UnityEngine.Random.Range(0, _suddenDeathBlockManager.gBlockLists.Count);
                        }
                        
                        if (_suddenDeathBlockManager.workBlockLists.Contains(_suddenDeathBlockManager.gBlockLists[g]))
                        {
                            TargetDestroy(_suddenDeathBlockManager.gBlockLists[g]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (block == Block.B)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_suddenDeathBlockManager.bBlockLists.Count > _suddenDeathBlockManager.selectedBlockLists.Count)
                    {
                        int b = UnityEngine.Random.Range(0, _suddenDeathBlockManager.bBlockLists.Count);

                        while (_suddenDeathBlockManager.selectedBlockLists.Contains(_suddenDeathBlockManager.bBlockLists[b]))
                        {
                            b = UnityEngine.Random.Range(0, _suddenDeathBlockManager.bBlockLists.Count);
                        }
                        
                        if (_suddenDeathBlockManager.workBlockLists.Contains(_suddenDeathBlockManager.bBlockLists[b]))
                        {
                            TargetDestroy(_suddenDeathBlockManager.bBlockLists[b]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                return;
            }
        }
        else if (Singleton<DoubleStepBlockManager>.Instance != null)
        {
            // Double Step mode draws from DoubleStepBlockManager's colour lists under the same
            // rules.
            DoubleStepBlockManager _doubleStepBlockManager = Singleton<DoubleStepBlockManager>.Instance;
            libraDestroyCount = libraDestroyCountLevel[items[(int)ZODIAC.LIBRA].level];

            if (block == Block.R)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_doubleStepBlockManager.rBlockLists.Count > _doubleStepBlockManager.selectedBlockLists.Count)
                    {
                        int r = UnityEngine.Random.Range(0, _doubleStepBlockManager.rBlockLists.Count);

                        while (_doubleStepBlockManager.selectedBlockLists.Contains(_doubleStepBlockManager.rBlockLists[r]))
                        {
                            r = UnityEngine.Random.Range(0, _doubleStepBlockManager.rBlockLists.Count);
                        }
                        
                        if (_doubleStepBlockManager.workBlockLists.Contains(_doubleStepBlockManager.rBlockLists[r]))
                        {
                            TargetDestroy(_doubleStepBlockManager.rBlockLists[r]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (block == Block.G)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_doubleStepBlockManager.gBlockLists.Count > _doubleStepBlockManager.selectedBlockLists.Count)
                    {
                        int g = UnityEngine.Random.Range(0, _doubleStepBlockManager.gBlockLists.Count);

                        while (_doubleStepBlockManager.selectedBlockLists.Contains(_doubleStepBlockManager.gBlockLists[g]))
                        {
                            g = UnityEngine.Random.Range(0, _doubleStepBlockManager.gBlockLists.Count);
                        }
                        
                        if (_doubleStepBlockManager.workBlockLists.Contains(_doubleStepBlockManager.gBlockLists[g]))
                        {
                            TargetDestroy(_doubleStepBlockManager.gBlockLists[g]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (block == Block.B)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_doubleStepBlockManager.bBlockLists.Count > _doubleStepBlockManager.selectedBlockLists.Count)
                    {
                        int b = UnityEngine.Random.Range(0, _doubleStepBlockManager.bBlockLists.Count);

                        while (_doubleStepBlockManager.selectedBlockLists.Contains(_doubleStepBlockManager.bBlockLists[b]))
                        {
                            b = UnityEngine.Random.Range(0, _doubleStepBlockManager.bBlockLists.Count);
                        }
                        
                        if (_doubleStepBlockManager.workBlockLists.Contains(_doubleStepBlockManager.bBlockLists[b]))
                        {
                            TargetDestroy(_doubleStepBlockManager.bBlockLists[b]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                return;
            }
        }
        else if (Singleton<NoMercyBlockManager>.Instance != null)
        {
            // No Mercy mode draws from NoMercyBlockManager's colour lists under the same rules.
            NoMercyBlockManager _noMercyBlockManager = Singleton<NoMercyBlockManager>.Instance;
            libraDestroyCount = libraDestroyCountLevel[items[(int)ZODIAC.LIBRA].level];

            if (block == Block.R)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_noMercyBlockManager.rBlockLists.Count > _noMercyBlockManager.selectedBlockLists.Count)
                    {
                        int r = UnityEngine.Random.Range(0, _noMercyBlockManager.rBlockLists.Count);

                        while (_noMercyBlockManager.selectedBlockLists.Contains(_noMercyBlockManager.rBlockLists[r]))
                        {
                            r = UnityEngine.Random.Range(0, _noMercyBlockManager.rBlockLists.Count);
                        }
                        
                        if (_noMercyBlockManager.workBlockLists.Contains(_noMercyBlockManager.rBlockLists[r]))
                        {
                            TargetDestroy(_noMercyBlockManager.rBlockLists[r]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (block == Block.G)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_noMercyBlockManager.gBlockLists.Count > _noMercyBlockManager.selectedBlockLists.Count)
                    {
                        int g = UnityEngine.Random.Range(0, _noMercyBlockManager.gBlockLists.Count);

                        while (_noMercyBlockManager.selectedBlockLists.Contains(_noMercyBlockManager.gBlockLists[g]))
                        {
                            g = UnityEngine.Random.Range(0, _noMercyBlockManager.gBlockLists.Count);
                        }
                        
                        if (_noMercyBlockManager.workBlockLists.Contains(_noMercyBlockManager.gBlockLists[g]))
                        {
                            TargetDestroy(_noMercyBlockManager.gBlockLists[g]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (block == Block.B)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_noMercyBlockManager.bBlockLists.Count > _noMercyBlockManager.selectedBlockLists.Count)
                    {
                        int b = UnityEngine.Random.Range(0, _noMercyBlockManager.bBlockLists.Count);

                        while (_noMercyBlockManager.selectedBlockLists.Contains(_noMercyBlockManager.bBlockLists[b]))
                        {
                            b = UnityEngine.Random.Range(0, _noMercyBlockManager.bBlockLists.Count);
                        }
                        
                        if (_noMercyBlockManager.workBlockLists.Contains(_noMercyBlockManager.bBlockLists[b]))
                        {
                            TargetDestroy(_noMercyBlockManager.bBlockLists[b]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                return;
            }
        }
        else if (Singleton<OffBeatBlockManager>.Instance != null)
        {
            // Off Beat mode draws from OffBeatBlockManager's colour lists under the same rules.
            OffBeatBlockManager _offBeatBlockManager = Singleton<OffBeatBlockManager>.Instance;
            libraDestroyCount = libraDestroyCountLevel[items[(int)ZODIAC.LIBRA].level];

            if (block == Block.R)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_offBeatBlockManager.rBlockLists.Count > _offBeatBlockManager.selectedBlockLists.Count)
                    {
                        int r = UnityEngine.Random.Range(0, _offBeatBlockManager.rBlockLists.Count);

                        while (_offBeatBlockManager.selectedBlockLists.Contains(_offBeatBlockManager.rBlockLists[r]))
                        {
                            r = UnityEngine.Random.Range(0, _offBeatBlockManager.rBlockLists.Count);
                        }
                        
                        if (_offBeatBlockManager.workBlockLists.Contains(_offBeatBlockManager.rBlockLists[r]))
                        {
                            TargetDestroy(_offBeatBlockManager.rBlockLists[r]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (block == Block.G)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_offBeatBlockManager.gBlockLists.Count > _offBeatBlockManager.selectedBlockLists.Count)
                    {
                        int g = UnityEngine.Random.Range(0, _offBeatBlockManager.gBlockLists.Count);

                        while (_offBeatBlockManager.selectedBlockLists.Contains(_offBeatBlockManager.gBlockLists[g]))
                        {
                            g = UnityEngine.Random.Range(0, _offBeatBlockManager.gBlockLists.Count);
                        }
                        
                        if (_offBeatBlockManager.workBlockLists.Contains(_offBeatBlockManager.gBlockLists[g]))
                        {
                            TargetDestroy(_offBeatBlockManager.gBlockLists[g]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (block == Block.B)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_offBeatBlockManager.bBlockLists.Count > _offBeatBlockManager.selectedBlockLists.Count)
                    {
                        int b = UnityEngine.Random.Range(0, _offBeatBlockManager.bBlockLists.Count);

                        while (_offBeatBlockManager.selectedBlockLists.Contains(_offBeatBlockManager.bBlockLists[b]))
                        {
                            b = UnityEngine.Random.Range(0, _offBeatBlockManager.bBlockLists.Count);
                        }
                        
                        if (_offBeatBlockManager.workBlockLists.Contains(_offBeatBlockManager.bBlockLists[b]))
                        {
                            TargetDestroy(_offBeatBlockManager.bBlockLists[b]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                return;
            }
        }
        else if (Singleton<DontStopBlockManager>.Instance != null)
        {
            // Don't Stop mode draws from DontStopBlockManager's colour lists under the same rules.
            DontStopBlockManager _dontStopBlockManager = Singleton<DontStopBlockManager>.Instance;
            libraDestroyCount = libraDestroyCountLevel[items[(int)ZODIAC.LIBRA].level];

            if (block == Block.R)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_dontStopBlockManager.rBlockLists.Count > _dontStopBlockManager.selectedBlockLists.Count)
                    {
                        int r = UnityEngine.Random.Range(0, _dontStopBlockManager.rBlockLists.Count);

                        while (_dontStopBlockManager.selectedBlockLists.Contains(_dontStopBlockManager.rBlockLists[r]))
                        {
                            r = UnityEngine.Random.Range(0, _dontStopBlockManager.rBlockLists.Count);
                        }
                        
                        if (_dontStopBlockManager.workBlockLists.Contains(_dontStopBlockManager.rBlockLists[r]))
                        {
                            TargetDestroy(_dontStopBlockManager.rBlockLists[r]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (block == Block.G)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_dontStopBlockManager.gBlockLists.Count > _dontStopBlockManager.selectedBlockLists.Count)
                    {
                        int g = UnityEngine.Random.Range(0, _dontStopBlockManager.gBlockLists.Count);

                        while (_dontStopBlockManager.selectedBlockLists.Contains(_dontStopBlockManager.gBlockLists[g]))
                        {
                            g = UnityEngine.Random.Range(0, _dontStopBlockManager.gBlockLists.Count);
                        }
                        
                        if (_dontStopBlockManager.workBlockLists.Contains(_dontStopBlockManager.gBlockLists[g]))
                        {
                            TargetDestroy(_dontStopBlockManager.gBlockLists[g]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (block == Block.B)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_dontStopBlockManager.bBlockLists.Count > _dontStopBlockManager.selectedBlockLists.Count)
                    {
                        int b = UnityEngine.Random.Range(0, _dontStopBlockManager.bBlockLists.Count);

                        while (_dontStopBlockManager.selectedBlockLists.Contains(_dontStopBlockManager.bBlockLists[b]))
                        {
                            b = UnityEngine.Random.Range(0, _dontStopBlockManager.bBlockLists.Count);
                        }
                        
                        if (_dontStopBlockManager.workBlockLists.Contains(_dontStopBlockManager.bBlockLists[b]))
                        {
                            TargetDestroy(_dontStopBlockManager.bBlockLists[b]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                return;
            }
        }
        else if (Singleton<VSBlockManager>.Instance != null)
        {
            // In VS the colour, selection and working lists all belong to the given player, and
            // user is passed to TargetDestroy so that player's HpIncrease is called.
            VSBlockManager _vsBlockManager = Singleton<VSBlockManager>.Instance;
            libraDestroyCount = libraDestroyCountLevel[items[(int)ZODIAC.LIBRA].level];

            if (block == Block.R)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    // The count comparison uses the player's own colour and selection lists, so
                    // the other board has no effect on it.
                    if (_vsBlockManager.rBlockLists[user].Count > _vsBlockManager.selectedBlockLists[user].Count)
                    {
                        int r = UnityEngine.Random.Range(0, _vsBlockManager.rBlockLists[user].Count);

                        while (_vsBlockManager.selectedBlockLists[user].Contains(_vsBlockManager.rBlockLists[user][r]))
                        {
                            r = UnityEngine.Random.Range(0, _vsBlockManager.rBlockLists[user].Count);
                        }
                        
                        if (_vsBlockManager.workBlockLists[user].Contains(_vsBlockManager.rBlockLists[user][r]))
                        {
                            // The single-block overload with user removes the block from this
                            // player's lists.
                            TargetDestroy(_vsBlockManager.rBlockLists[user][r], user);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (block == Block.G)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_vsBlockManager.gBlockLists[user].Count > _vsBlockManager.selectedBlockLists[user].Count)
                    {
                        int g = UnityEngine.Random.Range(0, _vsBlockManager.gBlockLists[user].Count);

                        while (_vsBlockManager.selectedBlockLists[user].Contains(_vsBlockManager.gBlockLists[user][g]))
                        {
                            g = UnityEngine.Random.Range(0, _vsBlockManager.gBlockLists[user].Count);
                        }
                        
                        if (_vsBlockManager.workBlockLists[user].Contains(_vsBlockManager.gBlockLists[user][g]))
                        {
                            TargetDestroy(_vsBlockManager.gBlockLists[user][g], user);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (block == Block.B)
            {
                for (int i = 0; i < libraDestroyCount; i++)
                {
                    if (_vsBlockManager.bBlockLists[user].Count > _vsBlockManager.selectedBlockLists[user].Count)
                    {
                        int b = UnityEngine.Random.Range(0, _vsBlockManager.bBlockLists[user].Count);

                        while (_vsBlockManager.selectedBlockLists[user].Contains(_vsBlockManager.bBlockLists[user][b]))
                        {
                            b = UnityEngine.Random.Range(0, _vsBlockManager.bBlockLists[user].Count);
                        }
                        
                        if (_vsBlockManager.workBlockLists[user].Contains(_vsBlockManager.bBlockLists[user][b]))
                        {
                            TargetDestroy(_vsBlockManager.bBlockLists[user][b], user);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                return;
            }
        }
    }

    //天蠍
    public void Scorpius(string itemName, int user = 0)
    {
        // Scorpius clears a 3 by 3 by 3 cube around the tapped cell after a delay that depends on
        // its level. The delay is stored first and the coroutine started second. Nothing stops
        // earlier coroutines, so several blasts can be pending at once.
        scorpiusExplosionTime = scorpiusExplosionTimeLevel[items[(int)ZODIAC.SCORPIUS].level];
        // The coroutine is started with arguments, not by name, so a StopCoroutine call with a
        // string cannot stop it.
        StartCoroutine(ScorpiusCoroutine(itemName, user));
    }

    IEnumerator ScorpiusCoroutine(string itemName, int user = 0)
    {
        // StartCoroutine runs up to this yield during the Scorpius call, so the delay is read at
        // once. A later Scorpius call that changes scorpiusExplosionTime does not change this
        // wait. WaitForSeconds counts scaled time, so the wait stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(scorpiusExplosionTime);

        List<BlockComponents> target = new List<BlockComponents>();

        // The coordinates are parsed and the mode looked up only after the wait, so the blast uses
        // the board as it is then. If no block manager exists by that time, nothing is destroyed.
        var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');

        int x = int.Parse(temp[0]);
        int y = int.Parse(temp[1]);
        int z = int.Parse(temp[2]);
        BlockComponents tempBlock;

        if (Singleton<GameBlockManager>.Instance != null)
        {
            GameBlockManager _gameBlockManager = Singleton<GameBlockManager>.Instance;

            // Offsets -1, 0 and 1 on each axis cover 27 cells including the tapped one, and cells
            // outside the grid are skipped with continue. Worked example: at corner 0:0:0 only
            // offsets 0 and 1 remain on each axis, so 8 cells are checked.
            for (int i = -1; i <= 1; i++)
            {
                // Skipping an out-of-range x skips that whole slab of nine cells, before any array
                // access.
                if (x + i < 0 || x + i >= _gameBlockManager._gridSize) continue;

                for (int j = -1; j <= 1; j++)
                {
                    if (y + j < 0 || y + j >= _gameBlockManager._gridLayerSize) continue;

                    for (int k = -1; k <= 1; k++)
                    {
                        if (z + k < 0 || z + k >= _gameBlockManager._gridSize) continue;

                        tempBlock = _gameBlockManager.blocks[x + i, y + j, z + k];

                        // Cells already cleared or in the current selection are left, as in the
                        // other area items.
                        if (_gameBlockManager.workBlockLists.Contains(tempBlock) && !_gameBlockManager.selectedBlockLists.Contains(tempBlock))
                        {
                            target.Add(tempBlock);
                        }
                    }
                }
            }

            // A single call, so HpIncrease receives the number of blocks collected, at most 27.
            TargetDestroy(target);
        }
        else if (Singleton<ChallengeBlockManager>.Instance != null)
        {
            // Challenge mode clears the same cube, bounded by ChallengeBlockManager's grid size
            // and layer count.
            ChallengeBlockManager _challengeBlockManager = Singleton<ChallengeBlockManager>.Instance;

            for (int i = -1; i <= 1; i++)
            {
                if (x + i < 0 || x + i >= _challengeBlockManager._gridSize) continue;

                for (int j = -1; j <= 1; j++)
                {
                    if (y + j < 0 || y + j >= _challengeBlockManager._gridLayerSize) continue;

                    for (int k = -1; k <= 1; k++)
                    {
                        if (z + k < 0 || z + k >= _challengeBlockManager._gridSize) continue;

                        tempBlock = _challengeBlockManager.blocks[x + i, y + j, z + k];

                        if (_challengeBlockManager.workBlockLists.Contains(tempBlock) && !_challengeBlockManager.selectedBlockLists.Contains(tempBlock))
                        {
                            target.Add(tempBlock);
                        }
                    }
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<SuddenDeathBlockManager>.Instance != null)
        {
            // Sudden Death mode clears the same cube on SuddenDeathBlockManager.
            SuddenDeathBlockManager _suddenDeathBlockManager = Singleton<SuddenDeathBlockManager>.Instance;

            for (int i = -1; i <= 1; i++)
            {
                if (x + i < 0 || x + i >= _suddenDeathBlockManager._gridSize) continue;

                for (int j = -1; j <= 1; j++)
                {
                    if (y + j < 0 || y + j >= _suddenDeathBlockManager._gridLayerSize) continue;

                    for (int k = -1; k <= 1; k++)
                    {
                        if (z + k < 0 || z + k >= _suddenDeathBlockManager._gridSize) continue;

                        tempBlock = _suddenDeathBlockManager.blocks[x + i, y + j, z + k];

                        if (_suddenDeathBlockManager.workBlockLists.Contains(tempBlock) && !_suddenDeathBlockManager.selectedBlockLists.Contains(tempBlock))
                        {
                            target.Add(tempBlock);
                        }
                    }
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<DoubleStepBlockManager>.Instance != null)
        {
            // Double Step mode clears the same cube on DoubleStepBlockManager.
            DoubleStepBlockManager _doubleStepBlockManager = Singleton<DoubleStepBlockManager>.Instance;

            for (int i = -1; i <= 1; i++)
            {
                if (x + i < 0 || x + i >= _doubleStepBlockManager._gridSize) continue;

                for (int j = -1; j <= 1; j++)
                {
                    if (y + j < 0 || y + j >= _doubleStepBlockManager._gridLayerSize) continue;

                    for (int k = -1; k <= 1; k++)
                    {
                        if (z + k < 0 || z + k >= _doubleStepBlockManager._gridSize) continue;

                        tempBlock = _doubleStepBlockManager.blocks[x + i, y + j, z + k];

                        if (_doubleStepBlockManager.workBlockLists.Contains(tempBlock) && !_doubleStepBlockManager.selectedBlockLists.Contains(tempBlock))
                        {
                            target.Add(tempBlock);
                        }
                    }
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<NoMercyBlockManager>.Instance != null)
        {
            // No Mercy mode clears the same cube on NoMercyBlockManager.
            NoMercyBlockManager _noMercyBlockManager = Singleton<NoMercyBlockManager>.Instance;

            for (int i = -1; i <= 1; i++)
            {
                if (x + i < 0 || x + i >= _noMercyBlockManager._gridSize) continue;

                for (int j = -1; j <= 1; j++)
                {
                    if (y + j < 0 || y + j >= _noMercyBlockManager._gridLayerSize) continue;

                    for (int k = -1; k <= 1; k++)
                    {
                        if (z + k < 0 || z + k >= _noMercyBlockManager._gridSize) continue;

                        tempBlock = _noMercyBlockManager.blocks[x + i, y + j, z + k];

                        if (_noMercyBlockManager.workBlockLists.Contains(tempBlock) && !_noMercyBlockManager.selectedBlockLists.Contains(tempBlock))
                        {
                            target.Add(tempBlock);
                        }
                    }
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<OffBeatBlockManager>.Instance != null)
        {
            // Off Beat mode clears the same cube on OffBeatBlockManager.
            OffBeatBlockManager _offBeatBlockManager = Singleton<OffBeatBlockManager>.Instance;

            for (int i = -1; i <= 1; i++)
            {
                if (x + i < 0 || x + i >= _offBeatBlockManager._gridSize) continue;

                for (int j = -1; j <= 1; j++)
                {
                    if (y + j < 0 || y + j >= _offBeatBlockManager._gridLayerSize) continue;

                    for (int k = -1; k <= 1; k++)
                    {
                        if (z + k < 0 || z + k >= _offBeatBlockManager._gridSize) continue;

                        tempBlock = _offBeatBlockManager.blocks[x + i, y + j, z + k];

                        if (_offBeatBlockManager.workBlockLists.Contains(tempBlock) && !_offBeatBlockManager.selectedBlockLists.Contains(tempBlock))
                        {
                            target.Add(tempBlock);
                        }
                    }
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<DontStopBlockManager>.Instance != null)
        {
            // Don't Stop mode clears the same cube on DontStopBlockManager.
            DontStopBlockManager _dontStopBlockManager = Singleton<DontStopBlockManager>.Instance;

            for (int i = -1; i <= 1; i++)
            {
                if (x + i < 0 || x + i >= _dontStopBlockManager._gridSize) continue;

                for (int j = -1; j <= 1; j++)
                {
                    if (y + j < 0 || y + j >= _dontStopBlockManager._gridLayerSize) continue;

                    for (int k = -1; k <= 1; k++)
                    {
                        if (z + k < 0 || z + k >= _dontStopBlockManager._gridSize) continue;

                        tempBlock = _dontStopBlockManager.blocks[x + i, y + j, z + k];

                        if (_dontStopBlockManager.workBlockLists.Contains(tempBlock) && !_dontStopBlockManager.selectedBlockLists.Contains(tempBlock))
                        {
                            target.Add(tempBlock);
                        }
                    }
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<VSBlockManager>.Instance != null)
        {
            // In VS the cube is taken from the given player's board. user was captured when the
            // coroutine started, so the blast still hits that player's board after the delay.
            VSBlockManager _vsBlockManager = Singleton<VSBlockManager>.Instance;

            for (int i = -1; i <= 1; i++)
            {
                if (x + i < 0 || x + i >= _vsBlockManager._gridSize) continue;

                for (int j = -1; j <= 1; j++)
                {
                    if (y + j < 0 || y + j >= _vsBlockManager._gridLayerSize) continue;

                    for (int k = -1; k <= 1; k++)
                    {
                        if (z + k < 0 || z + k >= _vsBlockManager._gridSize) continue;

                        tempBlock = _vsBlockManager.blocks[user][x + i, y + j, z + k];

                        if (_vsBlockManager.workBlockLists[user].Contains(tempBlock) && !_vsBlockManager.selectedBlockLists[user].Contains(tempBlock))
                        {
                            target.Add(tempBlock);
                        }
                    }
                }
            }

            // Passing user makes TargetDestroy update that player's lists and call HpIncrease for
            // that player.
            TargetDestroy(target, user);
        }
    }

    //射手
    public bool Sagittarius(Block linkBlock, int user = 0)
    {
        // Sagittarius calls FeverAdd with ITEM_SAGITTARIUS and 1 when the linked block differs
        // from the last entry in feverCombo, and returns whether it did. The mode is found through
        // the mode managers, but feverCombo is read from that mode's block manager, so both
        // singletons must exist together. Worked example: with feverCombo ending in R, linking G
        // returns true and linking R returns false. An empty feverCombo always returns true.
        if (Singleton<GameManager>.Instance != null)
        {
            // The block manager of the same mode supplies the combo list that is compared.
            GameBlockManager _gameBlockManager = Singleton<GameBlockManager>.Instance;

            // Count == 0 is tested first, so the last-element index is never -1.
            if (_gameBlockManager.feverCombo.Count == 0 || _gameBlockManager.feverCombo[_gameBlockManager.feverCombo.Count - 1] != linkBlock)
            {
                // The fever call goes to the mode manager, while the comparison above used the
                // block manager's list.
                Singleton<GameManager>.Instance.FeverAdd(Block.ITEM_SAGITTARIUS, 1);

                return true;
            }
            else
            {
                return false;
            }
        }
        else if (Singleton<ChallengeManager>.Instance != null)
        {
            // Challenge mode reads ChallengeBlockManager's combo and calls FeverAdd on
            // ChallengeManager.
            ChallengeBlockManager _challengeBlockManager = Singleton<ChallengeBlockManager>.Instance;

            if (_challengeBlockManager.feverCombo.Count == 0 || _challengeBlockManager.feverCombo[_challengeBlockManager.feverCombo.Count - 1] != linkBlock)
            {
                Singleton<ChallengeManager>.Instance.FeverAdd(Block.ITEM_SAGITTARIUS, 1);

                return true;
            }
            else
            {
                return false;
            }
        }
        else if (Singleton<SuddenDeathManager>.Instance != null)
        {
            // Sudden Death mode pairs SuddenDeathManager with SuddenDeathBlockManager in the same
            // way.
            SuddenDeathBlockManager _suddenDeathBlockManager = Singleton<SuddenDeathBlockManager>.Instance;

            if (_suddenDeathBlockManager.feverCombo.Count == 0 || _suddenDeathBlockManager.feverCombo[_suddenDeathBlockManager.feverCombo.Count - 1] != linkBlock)
            {
                Singleton<SuddenDeathManager>.Instance.FeverAdd(Block.ITEM_SAGITTARIUS, 1);

                return true;
            }
            else
            {
                return false;
            }
        }
        else if (Singleton<DoubleStepManager>.Instance != null)
        {
            // Double Step mode pairs DoubleStepManager with DoubleStepBlockManager in the same
            // way.
            DoubleStepBlockManager _doubleStepBlockManager = Singleton<DoubleStepBlockManager>.Instance;

            if (_doubleStepBlockManager.feverCombo.Count == 0 || _doubleStepBlockManager.feverCombo[_doubleStepBlockManager.feverCombo.Count - 1] != linkBlock)
            {
                Singleton<DoubleStepManager>.Instance.FeverAdd(Block.ITEM_SAGITTARIUS, 1);

                return true;
            }
            else
            {
                return false;
            }
        }
        else if (Singleton<NoMercyManager>.Instance != null)
        {
            // No Mercy mode pairs NoMercyManager with NoMercyBlockManager in the same way.
            NoMercyBlockManager _noMercyBlockManager = Singleton<NoMercyBlockManager>.Instance;

            if (_noMercyBlockManager.feverCombo.Count == 0 || _noMercyBlockManager.feverCombo[_noMercyBlockManager.feverCombo.Count - 1] != linkBlock)
            {
                Singleton<NoMercyManager>.Instance.FeverAdd(Block.ITEM_SAGITTARIUS, 1);

                return true;
            }
            else
            {
                return false;
            }
        }
        else if (Singleton<OffBeatManager>.Instance != null)
        {
            // Off Beat mode pairs OffBeatManager with OffBeatBlockManager in the same way.
            OffBeatBlockManager _offBeatBlockManager = Singleton<OffBeatBlockManager>.Instance;

            if (_offBeatBlockManager.feverCombo.Count == 0 || _offBeatBlockManager.feverCombo[_offBeatBlockManager.feverCombo.Count - 1] != linkBlock)
            {
                Singleton<OffBeatManager>.Instance.FeverAdd(Block.ITEM_SAGITTARIUS, 1);

                return true;
            }
            else
            {
                return false;
            }
        }
        else if (Singleton<DontStopManager>.Instance != null)
        {
            // Don't Stop mode pairs DontStopManager with DontStopBlockManager in the same way.
            DontStopBlockManager _dontStopBlockManager = Singleton<DontStopBlockManager>.Instance;

            if (_dontStopBlockManager.feverCombo.Count == 0 || _dontStopBlockManager.feverCombo[_dontStopBlockManager.feverCombo.Count - 1] != linkBlock)
            {
                Singleton<DontStopManager>.Instance.FeverAdd(Block.ITEM_SAGITTARIUS, 1);

                return true;
            }
            else
            {
                return false;
            }
        }
        else if (Singleton<VSManager>.Instance != null)
        {
            // VS mode pairs VSManager with VSBlockManager, and the combo list is chosen per
            // player.
            VSBlockManager _vsBlockManager = Singleton<VSBlockManager>.Instance;

            // In VS each player has a feverCombo list, and FeverAdd takes user so the call applies
            // to that player.
            if (_vsBlockManager.feverCombo[user].Count == 0 || _vsBlockManager.feverCombo[user][_vsBlockManager.feverCombo[user].Count - 1] != linkBlock)
            {
                Singleton<VSManager>.Instance.FeverAdd(user, Block.ITEM_SAGITTARIUS, 1);

                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            // With no known mode manager, FeverAdd is not called and false is returned.
            return false;
        }
    }

    //摩羯
    public void Capricornus(string itemName, int user = 0)
    {
        // Capricornus destroys one full line through the tapped cell on its layer, chosen at
        // random. Random.Range(0, 2) returns 0 or 1: 0 sweeps x across the grid at the tapped y
        // and z, and 1 sweeps z at the tapped x and y. The draw happens once, before the mode
        // check, so every branch uses the same choice. On a grid of size 5, at most five blocks
        // are destroyed, the tapped one included.
        int random = UnityEngine.Random.Range(0, 2);

        if (Singleton<GameBlockManager>.Instance != null)
        {
            GameBlockManager _gameBlockManager = Singleton<GameBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int y = int.Parse(temp[1]);
            int z = int.Parse(temp[2]);
            BlockComponents tempBlock;

            // Choice 0 uses the row along x, and choice 1 the row along z.
            if (random == 0)
            {
                // i runs from 0 to _gridSize - 1 with y and z fixed. y is not range-checked, so
                // the tapped layer must exist.
                for (int i = 0; i < _gameBlockManager._gridSize; i++)
                {
                    tempBlock = _gameBlockManager.blocks[i, y, z];
                    
                    if (_gameBlockManager.workBlockLists.Contains(tempBlock) && !_gameBlockManager.selectedBlockLists.Contains(tempBlock))
                    {
                        target.Add(tempBlock);
                    }
                }
            }
            else
            {
                // i runs over the same range with x and y fixed, so both must lie inside the grid.
                for (int i = 0; i < _gameBlockManager._gridSize; i++)
                {
                    tempBlock = _gameBlockManager.blocks[x, y, i];
                    
                    if (_gameBlockManager.workBlockLists.Contains(tempBlock) && !_gameBlockManager.selectedBlockLists.Contains(tempBlock))
                    {
                        target.Add(tempBlock);
                    }
                }
            }

            // One TargetDestroy call, so HpIncrease receives the number of blocks on the chosen
            // line.
            TargetDestroy(target);
        }
        else if (Singleton<ChallengeBlockManager>.Instance != null)
        {
            // Challenge mode sweeps the same randomly chosen line on ChallengeBlockManager.
            ChallengeBlockManager _challengeBlockManager = Singleton<ChallengeBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int y = int.Parse(temp[1]);
            int z = int.Parse(temp[2]);
            BlockComponents tempBlock;

            if (random == 0)
            {
                for (int i = 0; i < _challengeBlockManager._gridSize; i++)
                {
                    tempBlock = _challengeBlockManager.blocks[i, y, z];
                    
                    if (_challengeBlockManager.workBlockLists.Contains(tempBlock) && !_challengeBlockManager.selectedBlockLists.Contains(tempBlock))
                    {
                        target.Add(tempBlock);
                    }
                }
            }
            else
            {
                for (int i = 0; i < _challengeBlockManager._gridSize; i++)
                {
                    tempBlock = _challengeBlockManager.blocks[x, y, i];
                    
                    if (_challengeBlockManager.workBlockLists.Contains(tempBlock) && !_challengeBlockManager.selectedBlockLists.Contains(tempBlock))
                    {
                        target.Add(tempBlock);
                    }
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<SuddenDeathBlockManager>.Instance != null)
        {
            // Sudden Death mode sweeps the same line on SuddenDeathBlockManager.
            SuddenDeathBlockManager _suddenDeathBlockManager = Singleton<SuddenDeathBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int y = int.Parse(temp[1]);
            int z = int.Parse(temp[2]);
            BlockComponents tempBlock;

            if (random == 0)
            {
                for (int i = 0; i < _suddenDeathBlockManager._gridSize; i++)
                {
                    tempBlock = _suddenDeathBlockManager.blocks[i, y, z];
                    
                    if (_suddenDeathBlockManager.workBlockLists.Contains(tempBlock) && !_suddenDeathBlockManager.selectedBlockLists.Contains(tempBlock))
                    {
                        target.Add(tempBlock);
                    }
                }
            }
            else
            {
                for (int i = 0; i < _suddenDeathBlockManager._gridSize; i++)
                {
                    tempBlock = _suddenDeathBlockManager.blocks[x, y, i];
                    
                    if (_suddenDeathBlockManager.workBlockLists.Contains(tempBlock) && !_suddenDeathBlockManager.selectedBlockLists.Contains(tempBlock))
                    {
                        target.Add(tempBlock);
                    }
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<DoubleStepBlockManager>.Instance != null)
        {
            // Double Step mode sweeps the same line on DoubleStepBlockManager.
            DoubleStepBlockManager _doubleStepBlockManager = Singleton<DoubleStepBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int y = int.Parse(temp[1]);
            int z = int.Parse(temp[2]);
            BlockComponents tempBlock;

            if (random == 0)
            {
                for (int i = 0; i < _doubleStepBlockManager._gridSize; i++)
                {
                    tempBlock = _doubleStepBlockManager.blocks[i, y, z];
                    
                    if (_doubleStepBlockManager.workBlockLists.Contains(tempBlock) && !_doubleStepBlockManager.selectedBlockLists.Contains(tempBlock))
                    {
                        target.Add(tempBlock);
                    }
                }
            }
            else
            {
                for (int i = 0; i < _doubleStepBlockManager._gridSize; i++)
                {
                    tempBlock = _doubleStepBlockManager.blocks[x, y, i];
                    
                    if (_doubleStepBlockManager.workBlockLists.Contains(tempBlock) && !_doubleStepBlockManager.selectedBlockLists.Contains(tempBlock))
                    {
                        target.Add(tempBlock);
                    }
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<NoMercyBlockManager>.Instance != null)
        {
            // No Mercy mode sweeps the same line on NoMercyBlockManager.
            NoMercyBlockManager _noMercyBlockManager = Singleton<NoMercyBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int y = int.Parse(temp[1]);
            int z = int.Parse(temp[2]);
            BlockComponents tempBlock;

            if (random == 0)
            {
                for (int i = 0; i < _noMercyBlockManager._gridSize; i++)
                {
                    tempBlock = _noMercyBlockManager.blocks[i, y, z];
                    
                    if (_noMercyBlockManager.workBlockLists.Contains(tempBlock) && !_noMercyBlockManager.selectedBlockLists.Contains(tempBlock))
                    {
                        target.Add(tempBlock);
                    }
                }
            }
            else
            {
                for (int i = 0; i < _noMercyBlockManager._gridSize; i++)
                {
                    tempBlock = _noMercyBlockManager.blocks[x, y, i];
                    
                    if (_noMercyBlockManager.workBlockLists.Contains(tempBlock) && !_noMercyBlockManager.selectedBlockLists.Contains(tempBlock))
                    {
                        target.Add(tempBlock);
                    }
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<OffBeatBlockManager>.Instance != null)
        {
            // Off Beat mode sweeps the same line on OffBeatBlockManager.
            OffBeatBlockManager _offBeatBlockManager = Singleton<OffBeatBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int y = int.Parse(temp[1]);
            int z = int.Parse(temp[2]);
            BlockComponents tempBlock;

            if (random == 0)
            {
                for (int i = 0; i < _offBeatBlockManager._gridSize; i++)
                {
                    tempBlock = _offBeatBlockManager.blocks[i, y, z];
                    
                    if (_offBeatBlockManager.workBlockLists.Contains(tempBlock) && !_offBeatBlockManager.selectedBlockLists.Contains(tempBlock))
                    {
                        target.Add(tempBlock);
                    }
                }
            }
            else
            {
                for (int i = 0; i < _offBeatBlockManager._gridSize; i++)
                {
                    tempBlock = _offBeatBlockManager.blocks[x, y, i];
                    
                    if (_offBeatBlockManager.workBlockLists.Contains(tempBlock) && !_offBeatBlockManager.selectedBlockLists.Contains(tempBlock))
                    {
                        target.Add(tempBlock);
                    }
                }
            }

            TargetDestroy(target);
        }
        else if (Singleton<DontStopBlockManager>.Instance != null)
        {
            // Don't Stop mode sweeps the same line on DontStopBlockManager.
            DontStopBlockManager _dontStopBlockManager = Singleton<DontStopBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int y = int.Parse(temp[1]);
            int z = int.Parse(temp[2]);
            BlockComponents tempBlock;

            if (random == 0)
            {
                for (int i = 0; i < _dontStopBlockManager._gridSize; i++)
                {
                    tempBlock = _dontStopBlockManager.blocks[i, y, z];
                    
                    if (_dontStopBlockManager.workBlockLists.Contains(tempBlock) && !_dontStopBlockManager.selectedBlockLists.Contains(tempBlock))
                    {
                        target.Add(tempBlock);
                    }
                }
            }
            else
            {
                for (int i = 0; i < _dontStopBlockManager._gridSize; i++)
                {
                    tempBlock = _dontStopBlockManager.blocks[x, y, i];
                    
                    if (_dontStopBlockManager.workBlockLists.Contains(tempBlock) && !_dontStopBlockManager.selectedBlockLists.Contains(tempBlock))
                    {
                        target.Add(tempBlock);
                    }
                }
            }

            TargetDestroy(target);
        }
        else if(Singleton<VSBlockManager>.Instance != null)
        {
            // In VS the line is read from the given player's board, with the grid size shared
            // between both boards.
            VSBlockManager _vsBlockManager = Singleton<VSBlockManager>.Instance;
            List<BlockComponents> target = new List<BlockComponents>();

            var temp = Singleton<Manager>.Instance.StringParser(itemName, ':');
            
            int x = int.Parse(temp[0]);
            int y = int.Parse(temp[1]);
            int z = int.Parse(temp[2]);
            BlockComponents tempBlock;

            if (random == 0)
            {
                for (int i = 0; i < _vsBlockManager._gridSize; i++)
                {
                    tempBlock = _vsBlockManager.blocks[user][i, y, z];
                    
                    if (_vsBlockManager.workBlockLists[user].Contains(tempBlock) && !_vsBlockManager.selectedBlockLists[user].Contains(tempBlock))
                    {
                        target.Add(tempBlock);
                    }
                }
            }
            else
            {
                for (int i = 0; i < _vsBlockManager._gridSize; i++)
                {
                    tempBlock = _vsBlockManager.blocks[user][x, y, i];
                    
                    if (_vsBlockManager.workBlockLists[user].Contains(tempBlock) && !_vsBlockManager.selectedBlockLists[user].Contains(tempBlock))
                    {
                        target.Add(tempBlock);
                    }
                }
            }

            // Passing user makes TargetDestroy update that player's lists and call HpIncrease for
            // that player.
            TargetDestroy(target, user);
        }
    }

    //水瓶
    public void Aquarius(int user = 0)
    {
        // Starts or restarts the timed healing boost with the same stop-by-name, reload, start
        // pattern as Gemini, so a repeat use resets the timer to the full Aquarius duration.
        if (user == 0)
        {
            StopCoroutine("AquariusCoroutine");

            // Reloaded from the current Aquarius level each time, so a repeat use after an upgrade
            // gets the new duration.
            aquariusHoldingTimer = aquariusHoldingTimeLevel[items[(int)ZODIAC.AQUARIUS].level];
            StartCoroutine("AquariusCoroutine");
        }
        else
        {
            StopCoroutine("AquariusCoroutine2");

            aquariusHoldingTimer2 = aquariusHoldingTimeLevel[items[(int)ZODIAC.AQUARIUS].level];
            StartCoroutine("AquariusCoroutine2");
        }
    }

    /// <summary>
    /// Applies the Aquarius healing rate every frame while aquariusHoldingTimer is positive,
    /// subtracting Time.deltaTime before each one-frame wait. It starts a fresh link by name to
    /// continue, and loads entry 0 of the table when the timer runs out.
    /// </summary>
    IEnumerator AquariusCoroutine()
    {
        aquariusHealingRate = aquariusHealingRateLevel[items[(int)ZODIAC.AQUARIUS].level];
        aquariusHoldingTimer -= Time.deltaTime;

        yield return null;

        if (aquariusHoldingTimer > 0)
        {
            StartCoroutine("AquariusCoroutine");
        }
        else
        {
            // Entry 0 is the off value, so the XML's first HealingRate for Aquarius sets the rate
            // between uses.
            aquariusHealingRate = aquariusHealingRateLevel[0];
        }
    }

    /// <summary>
    /// Countdown for the other user, writing aquariusHealingRate2 and aquariusHoldingTimer2 under
    /// its own coroutine name.
    /// </summary>
    IEnumerator AquariusCoroutine2()
    {
        aquariusHealingRate2 = aquariusHealingRateLevel[items[(int)ZODIAC.AQUARIUS].level];
        aquariusHoldingTimer2 -= Time.deltaTime;

        yield return null;

        if (aquariusHoldingTimer2 > 0)
        {
            StartCoroutine("AquariusCoroutine2");
        }
        else
        {
            aquariusHealingRate2 = aquariusHealingRateLevel[0];
        }
    }

    //雙魚
    public void Pisces(int user = 0)
    {
        // Sets coin, score and healing multipliers together from one Pisces level, for user 0 or
        // else the copies. No timer or reset follows.
        if (user == 0)
        {
            piscesCoinPlusRate = piscesCoinRateLevel[items[(int)ZODIAC.PISCES].level];
            piscesScoreRate = piscesScoreRateLevel[items[(int)ZODIAC.PISCES].level];
            piscesHealingRate = piscesHealingRateLevel[items[(int)ZODIAC.PISCES].level];
        }
        else
        {
            piscesCoinPlusRate2 = piscesCoinRateLevel[items[(int)ZODIAC.PISCES].level];
            piscesScoreRate2 = piscesScoreRateLevel[items[(int)ZODIAC.PISCES].level];
            piscesHealingRate2 = piscesHealingRateLevel[items[(int)ZODIAC.PISCES].level];
        }
    }

    /// <summary>
    /// Removes one block from play in the first mode whose block manager exists, then calls that
    /// mode's HpIncrease with 1. It calls ParticleEffect with the block's colour and drops the
    /// block from that colour's list. It then resets the block's type, tag and position, moves it
    /// from workBlockLists to restBlockLists, disables both renderers and clears selected. target
    /// must not be null, and the mode's manager singleton must exist for the HpIncrease call.
    /// </summary>
    void TargetDestroy(BlockComponents target, int user = 0)
    {
        if (Singleton<GameBlockManager>.Instance != null)
        {
            GameBlockManager _gameBlockManager = Singleton<GameBlockManager>.Instance;

            // The switch must run before type is set to NONE, because it decides which colour list
            // the block leaves. Blocks of any other type get ParticleEffect with NONE and are in
            // no colour list here.
            switch (target.type)
            {
                case Block.Y:
                    // ParticleEffect reads the block's position, so it has to run before the
                    // position is reset below.
                    _gameBlockManager.ParticleEffect(target.blockTransform.position, Block.Y);
                    _gameBlockManager.yBlockLists.Remove(target);
                    break;
                case Block.R:
                    _gameBlockManager.ParticleEffect(target.blockTransform.position, Block.R);
                    _gameBlockManager.rBlockLists.Remove(target);
                    break;
                case Block.G:
                    _gameBlockManager.ParticleEffect(target.blockTransform.position, Block.G);
                    _gameBlockManager.gBlockLists.Remove(target);
                    break;
                case Block.B:
                    _gameBlockManager.ParticleEffect(target.blockTransform.position, Block.B);
                    _gameBlockManager.bBlockLists.Remove(target);
                    break;
                default:
                    _gameBlockManager.ParticleEffect(target.blockTransform.position, Block.NONE);
                    break;
            }

            // Resets the block before it goes to the rest list: type NONE, tag ready and a fixed
            // position.
            target.type = Block.NONE;
            target.blockTransform.tag = "ready";
            target.blockTransform.position = new Vector3(0, -30, 0);
            // Moving the block to restBlockLists and out of workBlockLists makes the area items
            // skip it, since they only collect blocks found in workBlockLists.
            _gameBlockManager.restBlockLists.Add(target);
            _gameBlockManager.workBlockLists.Remove(target);
            target.blockRenderer.enabled = false;
            target.blockChildRenderer.enabled = false;
            target.selected = false;
            // Each single-block removal calls HpIncrease with 1, so Libra's removals add up one
            // block at a time.
            Singleton<GameManager>.Instance.HpIncrease(1);
        }
        else if (Singleton<ChallengeBlockManager>.Instance != null)
        {
            // Challenge mode takes the same steps on ChallengeBlockManager's lists and calls
            // ChallengeManager.HpIncrease.
            ChallengeBlockManager _challengeBlockManager = Singleton<ChallengeBlockManager>.Instance;

            switch (target.type)
            {
                case Block.Y:
                    _challengeBlockManager.ParticleEffect(target.blockTransform.position, Block.Y);
                    _challengeBlockManager.yBlockLists.Remove(target);
                    break;
                case Block.R:
                    _challengeBlockManager.ParticleEffect(target.blockTransform.position, Block.R);
                    _challengeBlockManager.rBlockLists.Remove(target);
                    break;
                case Block.G:
                    _challengeBlockManager.ParticleEffect(target.blockTransform.position, Block.G);
                    _challengeBlockManager.gBlockLists.Remove(target);
                    break;
                case Block.B:
                    _challengeBlockManager.ParticleEffect(target.blockTransform.position, Block.B);
                    _challengeBlockManager.bBlockLists.Remove(target);
                    break;
                default:
                    _challengeBlockManager.ParticleEffect(target.blockTransform.position, Block.NONE);
                    break;
            }

            target.type = Block.NONE;
            target.blockTransform.tag = "ready";
            target.blockTransform.position = new Vector3(0, -30, 0);
            _challengeBlockManager.restBlockLists.Add(target);
            _challengeBlockManager.workBlockLists.Remove(target);
            target.blockRenderer.enabled = false;
            target.blockChildRenderer.enabled = false;
            target.selected = false;
            Singleton<ChallengeManager>.Instance.HpIncrease(1);
        }
        else if(Singleton<SuddenDeathBlockManager>.Instance != null)
        {
            // Sudden Death mode takes the same steps, then calls SuddenDeathManager.HpIncrease.
            SuddenDeathBlockManager _suddenDeathBlockManager = Singleton<SuddenDeathBlockManager>.Instance;

            switch (target.type)
            {
                case Block.Y:
                    _suddenDeathBlockManager.ParticleEffect(target.blockTransform.position, Block.Y);
                    _suddenDeathBlockManager.yBlockLists.Remove(target);
                    break;
                case Block.R:
                    _suddenDeathBlockManager.ParticleEffect(target.blockTransform.position, Block.R);
                    _suddenDeathBlockManager.rBlockLists.Remove(target);
                    break;
                case Block.G:
                    _suddenDeathBlockManager.ParticleEffect(target.blockTransform.position, Block.G);
                    _suddenDeathBlockManager.gBlockLists.Remove(target);
                    break;
                case Block.B:
                    _suddenDeathBlockManager.ParticleEffect(target.blockTransform.position, Block.B);
                    _suddenDeathBlockManager.bBlockLists.Remove(target);
                    break;
                default:
                    _suddenDeathBlockManager.ParticleEffect(target.blockTransform.position, Block.NONE);
                    break;
            }

            target.type = Block.NONE;
            target.blockTransform.tag = "ready";
            target.blockTransform.position = new Vector3(0, -30, 0);
            _suddenDeathBlockManager.restBlockLists.Add(target);
            _suddenDeathBlockManager.workBlockLists.Remove(target);
            target.blockRenderer.enabled = false;
            target.blockChildRenderer.enabled = false;
            target.selected = false;
            Singleton<SuddenDeathManager>.Instance.HpIncrease(1);
        }
        else if (Singleton<DoubleStepBlockManager>.Instance != null)
        {
            // Double Step mode takes the same steps, then calls DoubleStepManager.HpIncrease.
            DoubleStepBlockManager _doubleStepBlockManager = Singleton<DoubleStepBlockManager>.Instance;

            switch (target.type)
            {
                case Block.Y:
                    _doubleStepBlockManager.ParticleEffect(target.blockTransform.position, Block.Y);
                    _doubleStepBlockManager.yBlockLists.Remove(target);
                    break;
                case Block.R:
                    _doubleStepBlockManager.ParticleEffect(target.blockTransform.position, Block.R);
                    _doubleStepBlockManager.rBlockLists.Remove(target);
                    break;
                case Block.G:
                    _doubleStepBlockManager.ParticleEffect(target.blockTransform.position, Block.G);
                    _doubleStepBlockManager.gBlockLists.Remove(target);
                    break;
                case Block.B:
                    _doubleStepBlockManager.ParticleEffect(target.blockTransform.position, Block.B);
                    _doubleStepBlockManager.bBlockLists.Remove(target);
                    break;
                default:
                    _doubleStepBlockManager.ParticleEffect(target.blockTransform.position, Block.NONE);
                    break;
            }

            target.type = Block.NONE;
            target.blockTransform.tag = "ready";
            target.blockTransform.position = new Vector3(0, -30, 0);
            _doubleStepBlockManager.restBlockLists.Add(target);
            _doubleStepBlockManager.workBlockLists.Remove(target);
            target.blockRenderer.enabled = false;
            target.blockChildRenderer.enabled = false;
            target.selected = false;
            Singleton<DoubleStepManager>.Instance.HpIncrease(1);
        }
        else if(Singleton<NoMercyBlockManager>.Instance != null)
        {
            // No Mercy mode takes the same steps, then calls NoMercyManager.HpIncrease.
            NoMercyBlockManager _noMercyBlockManager = Singleton<NoMercyBlockManager>.Instance;

            switch (target.type)
            {
                case Block.Y:
                    _noMercyBlockManager.ParticleEffect(target.blockTransform.position, Block.Y);
                    _noMercyBlockManager.yBlockLists.Remove(target);
                    break;
                case Block.R:
                    _noMercyBlockManager.ParticleEffect(target.blockTransform.position, Block.R);
                    _noMercyBlockManager.rBlockLists.Remove(target);
                    break;
                case Block.G:
                    _noMercyBlockManager.ParticleEffect(target.blockTransform.position, Block.G);
                    _noMercyBlockManager.gBlockLists.Remove(target);
                    break;
                case Block.B:
                    _noMercyBlockManager.ParticleEffect(target.blockTransform.position, Block.B);
                    _noMercyBlockManager.bBlockLists.Remove(target);
                    break;
                default:
                    _noMercyBlockManager.ParticleEffect(target.blockTransform.position, Block.NONE);
                    break;
            }

            target.type = Block.NONE;
            target.blockTransform.tag = "ready";
            target.blockTransform.position = new Vector3(0, -30, 0);
            _noMercyBlockManager.restBlockLists.Add(target);
            _noMercyBlockManager.workBlockLists.Remove(target);
            target.blockRenderer.enabled = false;
            target.blockChildRenderer.enabled = false;
            target.selected = false;
            Singleton<NoMercyManager>.Instance.HpIncrease(1);
        }
        else if (Singleton<OffBeatBlockManager>.Instance != null)
        {
            // Off Beat mode takes the same steps, then calls OffBeatManager.HpIncrease.
            OffBeatBlockManager _offBeatBlockManager = Singleton<OffBeatBlockManager>.Instance;

            switch (target.type)
            {
                case Block.Y:
                    _offBeatBlockManager.ParticleEffect(target.blockTransform.position, Block.Y);
                    _offBeatBlockManager.yBlockLists.Remove(target);
                    break;
                case Block.R:
                    _offBeatBlockManager.ParticleEffect(target.blockTransform.position, Block.R);
                    _offBeatBlockManager.rBlockLists.Remove(target);
                    break;
                case Block.G:
                    _offBeatBlockManager.ParticleEffect(target.blockTransform.position, Block.G);
                    _offBeatBlockManager.gBlockLists.Remove(target);
                    break;
                case Block.B:
                    _offBeatBlockManager.ParticleEffect(target.blockTransform.position, Block.B);
                    _offBeatBlockManager.bBlockLists.Remove(target);
                    break;
                default:
                    _offBeatBlockManager.ParticleEffect(target.blockTransform.position, Block.NONE);
                    break;
            }

            target.type = Block.NONE;
            target.blockTransform.tag = "ready";
            target.blockTransform.position = new Vector3(0, -30, 0);
            _offBeatBlockManager.restBlockLists.Add(target);
            _offBeatBlockManager.workBlockLists.Remove(target);
            target.blockRenderer.enabled = false;
            target.blockChildRenderer.enabled = false;
            target.selected = false;
            Singleton<OffBeatManager>.Instance.HpIncrease(1);
        }
        else if (Singleton<DontStopBlockManager>.Instance != null)
        {
            // Don't Stop mode takes the same steps, then calls DontStopManager.HpIncrease.
            DontStopBlockManager _dontStopBlockManager = Singleton<DontStopBlockManager>.Instance;

            switch (target.type)
            {
                case Block.Y:
                    _dontStopBlockManager.ParticleEffect(target.blockTransform.position, Block.Y);
                    _dontStopBlockManager.yBlockLists.Remove(target);
                    break;
                case Block.R:
                    _dontStopBlockManager.ParticleEffect(target.blockTransform.position, Block.R);
                    _dontStopBlockManager.rBlockLists.Remove(target);
                    break;
                case Block.G:
                    _dontStopBlockManager.ParticleEffect(target.blockTransform.position, Block.G);
                    _dontStopBlockManager.gBlockLists.Remove(target);
                    break;
                case Block.B:
                    _dontStopBlockManager.ParticleEffect(target.blockTransform.position, Block.B);
                    _dontStopBlockManager.bBlockLists.Remove(target);
                    break;
                default:
                    _dontStopBlockManager.ParticleEffect(target.blockTransform.position, Block.NONE);
                    break;
            }

            target.type = Block.NONE;
            target.blockTransform.tag = "ready";
            target.blockTransform.position = new Vector3(0, -30, 0);
            _dontStopBlockManager.restBlockLists.Add(target);
            _dontStopBlockManager.workBlockLists.Remove(target);
            target.blockRenderer.enabled = false;
            target.blockChildRenderer.enabled = false;
            target.selected = false;
            Singleton<DontStopManager>.Instance.HpIncrease(1);
        }
        else if (Singleton<VSBlockManager>.Instance != null)
        {
            // In VS the colour, rest and working lists belong to the given player, while
            // ParticleEffect takes no user argument.
            VSBlockManager _vsBlockManager = Singleton<VSBlockManager>.Instance;

            switch (target.type)
            {
                case Block.Y:
                    _vsBlockManager.ParticleEffect(target.blockTransform.position, Block.Y);
                    _vsBlockManager.yBlockLists[user].Remove(target);
                    break;
                case Block.R:
                    _vsBlockManager.ParticleEffect(target.blockTransform.position, Block.R);
                    _vsBlockManager.rBlockLists[user].Remove(target);
                    break;
                case Block.G:
                    _vsBlockManager.ParticleEffect(target.blockTransform.position, Block.G);
                    _vsBlockManager.gBlockLists[user].Remove(target);
                    break;
                case Block.B:
                    _vsBlockManager.ParticleEffect(target.blockTransform.position, Block.B);
                    _vsBlockManager.bBlockLists[user].Remove(target);
                    break;
                default:
                    _vsBlockManager.ParticleEffect(target.blockTransform.position, Block.NONE);
                    break;
            }

            target.type = Block.NONE;
            target.blockTransform.tag = "ready";
            target.blockTransform.position = new Vector3(0, -30, 0);
            // The block returns to this player's rest list, so it stays on the board it came from.
            _vsBlockManager.restBlockLists[user].Add(target);
            _vsBlockManager.workBlockLists[user].Remove(target);
            target.blockRenderer.enabled = false;
            target.blockChildRenderer.enabled = false;
            target.selected = false;
            // The HpIncrease call goes to the player given by user.
            Singleton<VSManager>.Instance.HpIncrease(user, 1);
        }
    }

    /// <summary>
    /// Removes a list of blocks with the same per-block steps as the single-block overload, then
    /// calls the mode's HpIncrease once with the list's size. The list itself is only read, since
    /// removals happen on the manager's lists, so indexing by i stays valid. An empty list removes
    /// nothing and calls HpIncrease with 0.
    /// </summary>
    void TargetDestroy(List<BlockComponents> target, int user = 0)
    {
        // n is the count on entry, and HpIncrease receives it whether or not each block was in a
        // colour list.
        int n = target.Count;

        if (Singleton<GameBlockManager>.Instance != null)
        {
            GameBlockManager _gameBlockManager = Singleton<GameBlockManager>.Instance;

            // Each block goes through the same switch, reset and list move as in the single-block
            // overload.
            for (int i = 0; i < n; i++)
            {
                switch (target[i].type)
                {
                    case Block.Y:
                        _gameBlockManager.ParticleEffect(target[i].blockTransform.position, Block.Y);
                        _gameBlockManager.yBlockLists.Remove(target[i]);
                        break;
                    case Block.R:
                        _gameBlockManager.ParticleEffect(target[i].blockTransform.position, Block.R);
                        _gameBlockManager.rBlockLists.Remove(target[i]);
                        break;
                    case Block.G:
                        _gameBlockManager.ParticleEffect(target[i].blockTransform.position, Block.G);
                        _gameBlockManager.gBlockLists.Remove(target[i]);
                        break;
                    case Block.B:
                        _gameBlockManager.ParticleEffect(target[i].blockTransform.position, Block.B);
                        _gameBlockManager.bBlockLists.Remove(target[i]);
                        break;
                    default:
                        _gameBlockManager.ParticleEffect(target[i].blockTransform.position, Block.NONE);
                        break;
                }

                // The type is cleared only after the switch above has used it to pick the colour
                // list.
                target[i].type = Block.NONE;
                target[i].blockTransform.tag = "ready";
                target[i].blockTransform.position = new Vector3(0, -30, 0);
                _gameBlockManager.restBlockLists.Add(target[i]);
                _gameBlockManager.workBlockLists.Remove(target[i]);
                target[i].blockRenderer.enabled = false;
                target[i].blockChildRenderer.enabled = false;
                target[i].selected = false;
            }
            // A single call for the whole set, so four destroyed blocks mean one HpIncrease(4),
            // not four calls.
            Singleton<GameManager>.Instance.HpIncrease(n);
        }
        else if(Singleton<ChallengeBlockManager>.Instance != null)
        {
            // Challenge mode removes the batch from ChallengeBlockManager's lists and calls
            // ChallengeManager.HpIncrease once.
            ChallengeBlockManager _challengeBlockManager = Singleton<ChallengeBlockManager>.Instance;

            for (int i = 0; i < n; i++)
            {
                switch (target[i].type)
                {
                    case Block.Y:
                        _challengeBlockManager.ParticleEffect(target[i].blockTransform.position, Block.Y);
                        _challengeBlockManager.yBlockLists.Remove(target[i]);
                        break;
                    case Block.R:
                        _challengeBlockManager.ParticleEffect(target[i].blockTransform.position, Block.R);
                        _challengeBlockManager.rBlockLists.Remove(target[i]);
                        break;
                    case Block.G:
                        _challengeBlockManager.ParticleEffect(target[i].blockTransform.position, Block.G);
                        _challengeBlockManager.gBlockLists.Remove(target[i]);
                        break;
                    case Block.B:
                        _challengeBlockManager.ParticleEffect(target[i].blockTransform.position, Block.B);
                        _challengeBlockManager.bBlockLists.Remove(target[i]);
                        break;
                    default:
                        _challengeBlockManager.ParticleEffect(target[i].blockTransform.position, Block.NONE);
                        break;
                }

                target[i].type = Block.NONE;
                target[i].blockTransform.tag = "ready";
                target[i].blockTransform.position = new Vector3(0, -30, 0);
                _challengeBlockManager.restBlockLists.Add(target[i]);
                _challengeBlockManager.workBlockLists.Remove(target[i]);
                target[i].blockRenderer.enabled = false;
                target[i].blockChildRenderer.enabled = false;
                target[i].selected = false;
            }
            Singleton<ChallengeManager>.Instance.HpIncrease(n);
        }
        else if (Singleton<SuddenDeathBlockManager>.Instance != null)
        {
            // Sudden Death mode removes the batch the same way and calls
            // SuddenDeathManager.HpIncrease once.
            SuddenDeathBlockManager _suddenDeathBlockManager = Singleton<SuddenDeathBlockManager>.Instance;

            for (int i = 0; i < n; i++)
            {
                switch (target[i].type)
                {
                    case Block.Y:
                        _suddenDeathBlockManager.ParticleEffect(target[i].blockTransform.position, Block.Y);
                        _suddenDeathBlockManager.yBlockLists.Remove(target[i]);
                        break;
                    case Block.R:
                        _suddenDeathBlockManager.ParticleEffect(target[i].blockTransform.position, Block.R);
                        _suddenDeathBlockManager.rBlockLists.Remove(target[i]);
                        break;
                    case Block.G:
                        _suddenDeathBlockManager.ParticleEffect(target[i].blockTransform.position, Block.G);
                        _suddenDeathBlockManager.gBlockLists.Remove(target[i]);
                        break;
                    case Block.B:
                        _suddenDeathBlockManager.ParticleEffect(target[i].blockTransform.position, Block.B);
                        _suddenDeathBlockManager.bBlockLists.Remove(target[i]);
                        break;
                    default:
                        _suddenDeathBlockManager.ParticleEffect(target[i].blockTransform.position, Block.NONE);
                        break;
                }

                target[i].type = Block.NONE;
                target[i].blockTransform.tag = "ready";
                target[i].blockTransform.position = new Vector3(0, -30, 0);
                _suddenDeathBlockManager.restBlockLists.Add(target[i]);
                _suddenDeathBlockManager.workBlockLists.Remove(target[i]);
                target[i].blockRenderer.enabled = false;
                target[i].blockChildRenderer.enabled = false;
                target[i].selected = false;
            }
            Singleton<SuddenDeathManager>.Instance.HpIncrease(n);
        }
        else if (Singleton<DoubleStepBlockManager>.Instance != null)
        {
            // Double Step mode removes the batch the same way and calls
            // DoubleStepManager.HpIncrease once.
            DoubleStepBlockManager _doubleStepBlockManager = Singleton<DoubleStepBlockManager>.Instance;

            for (int i = 0; i < n; i++)
            {
                switch (target[i].type)
                {
                    case Block.Y:
                        _doubleStepBlockManager.ParticleEffect(target[i].blockTransform.position, Block.Y);
                        _doubleStepBlockManager.yBlockLists.Remove(target[i]);
                        break;
                    case Block.R:
                        _doubleStepBlockManager.ParticleEffect(target[i].blockTransform.position, Block.R);
                        _doubleStepBlockManager.rBlockLists.Remove(target[i]);
                        break;
                    case Block.G:
                        _doubleStepBlockManager.ParticleEffect(target[i].blockTransform.position, Block.G);
                        _doubleStepBlockManager.gBlockLists.Remove(target[i]);
                        break;
                    case Block.B:
                        _doubleStepBlockManager.ParticleEffect(target[i].blockTransform.position, Block.B);
                        _doubleStepBlockManager.bBlockLists.Remove(target[i]);
                        break;
                    default:
                        _doubleStepBlockManager.ParticleEffect(target[i].blockTransform.position, Block.NONE);
                        break;
                }

                target[i].type = Block.NONE;
                target[i].blockTransform.tag = "ready";
                target[i].blockTransform.position = new Vector3(0, -30, 0);
                _doubleStepBlockManager.restBlockLists.Add(target[i]);
                _doubleStepBlockManager.workBlockLists.Remove(target[i]);
                target[i].blockRenderer.enabled = false;
                target[i].blockChildRenderer.enabled = false;
                target[i].selected = false;
            }
            Singleton<DoubleStepManager>.Instance.HpIncrease(n);
        }
        else if (Singleton<NoMercyBlockManager>.Instance != null)
        {
            // No Mercy mode removes the batch the same way and calls NoMercyManager.HpIncrease
            // once.
            NoMercyBlockManager _noMercyBlockManager = Singleton<NoMercyBlockManager>.Instance;

            for (int i = 0; i < n; i++)
            {
                switch (target[i].type)
                {
                    case Block.Y:
                        _noMercyBlockManager.ParticleEffect(target[i].blockTransform.position, Block.Y);
                        _noMercyBlockManager.yBlockLists.Remove(target[i]);
                        break;
                    case Block.R:
                        _noMercyBlockManager.ParticleEffect(target[i].blockTransform.position, Block.R);
                        _noMercyBlockManager.rBlockLists.Remove(target[i]);
                        break;
                    case Block.G:
                        _noMercyBlockManager.ParticleEffect(target[i].blockTransform.position, Block.G);
                        _noMercyBlockManager.gBlockLists.Remove(target[i]);
                        break;
                    case Block.B:
                        _noMercyBlockManager.ParticleEffect(target[i].blockTransform.position, Block.B);
                        _noMercyBlockManager.bBlockLists.Remove(target[i]);
                        break;
                    default:
                        _noMercyBlockManager.ParticleEffect(target[i].blockTransform.position, Block.NONE);
                        break;
                }

                target[i].type = Block.NONE;
                target[i].blockTransform.tag = "ready";
                target[i].blockTransform.position = new Vector3(0, -30, 0);
                _noMercyBlockManager.restBlockLists.Add(target[i]);
                _noMercyBlockManager.workBlockLists.Remove(target[i]);
                target[i].blockRenderer.enabled = false;
                target[i].blockChildRenderer.enabled = false;
                target[i].selected = false;
            }
            Singleton<NoMercyManager>.Instance.HpIncrease(n);
        }
        else if (Singleton<OffBeatBlockManager>.Instance != null)
        {
            // Off Beat mode removes the batch the same way and calls OffBeatManager.HpIncrease
            // once.
            OffBeatBlockManager _offBeatBlockManager = Singleton<OffBeatBlockManager>.Instance;

            for (int i = 0; i < n; i++)
            {
                switch (target[i].type)
                {
                    case Block.Y:
                        _offBeatBlockManager.ParticleEffect(target[i].blockTransform.position, Block.Y);
                        _offBeatBlockManager.yBlockLists.Remove(target[i]);
                        break;
                    case Block.R:
                        _offBeatBlockManager.ParticleEffect(target[i].blockTransform.position, Block.R);
                        _offBeatBlockManager.rBlockLists.Remove(target[i]);
                        break;
                    case Block.G:
                        _offBeatBlockManager.ParticleEffect(target[i].blockTransform.position, Block.G);
                        _offBeatBlockManager.gBlockLists.Remove(target[i]);
                        break;
                    case Block.B:
                        _offBeatBlockManager.ParticleEffect(target[i].blockTransform.position, Block.B);
                        _offBeatBlockManager.bBlockLists.Remove(target[i]);
                        break;
                    default:
                        _offBeatBlockManager.ParticleEffect(target[i].blockTransform.position, Block.NONE);
                        break;
                }

                target[i].type = Block.NONE;
                target[i].blockTransform.tag = "ready";
                target[i].blockTransform.position = new Vector3(0, -30, 0);
                _offBeatBlockManager.restBlockLists.Add(target[i]);
                _offBeatBlockManager.workBlockLists.Remove(target[i]);
                target[i].blockRenderer.enabled = false;
                target[i].blockChildRenderer.enabled = false;
                target[i].selected = false;
            }
            Singleton<OffBeatManager>.Instance.HpIncrease(n);
        }
        else if(Singleton<DontStopBlockManager>.Instance != null)
        {
            // Don't Stop mode removes the batch the same way and calls DontStopManager.HpIncrease
            // once.
            DontStopBlockManager _dontStopBlockManager = Singleton<DontStopBlockManager>.Instance;

            for (int i = 0; i < n; i++)
            {
                switch (target[i].type)
                {
                    case Block.Y:
                        _dontStopBlockManager.ParticleEffect(target[i].blockTransform.position, Block.Y);
                        _dontStopBlockManager.yBlockLists.Remove(target[i]);
                        break;
                    case Block.R:
                        _dontStopBlockManager.ParticleEffect(target[i].blockTransform.position, Block.R);
                        _dontStopBlockManager.rBlockLists.Remove(target[i]);
                        break;
                    case Block.G:
                        _dontStopBlockManager.ParticleEffect(target[i].blockTransform.position, Block.G);
                        _dontStopBlockManager.gBlockLists.Remove(target[i]);
                        break;
                    case Block.B:
                        _dontStopBlockManager.ParticleEffect(target[i].blockTransform.position, Block.B);
                        _dontStopBlockManager.bBlockLists.Remove(target[i]);
                        break;
                    default:
                        _dontStopBlockManager.ParticleEffect(target[i].blockTransform.position, Block.NONE);
                        break;
                }

                target[i].type = Block.NONE;
                target[i].blockTransform.tag = "ready";
                target[i].blockTransform.position = new Vector3(0, -30, 0);
                _dontStopBlockManager.restBlockLists.Add(target[i]);
                _dontStopBlockManager.workBlockLists.Remove(target[i]);
                target[i].blockRenderer.enabled = false;
                target[i].blockChildRenderer.enabled = false;
                target[i].selected = false;
            }
            Singleton<DontStopManager>.Instance.HpIncrease(n);
        }
        else if(Singleton<VSBlockManager>.Instance != null)
        {
            // In VS every block in the batch leaves the given player's lists, so all targets must
            // come from that player's board.
            VSBlockManager _vsBlockManager = Singleton<VSBlockManager>.Instance;

            for (int i = 0; i < n; i++)
            {
                switch (target[i].type)
                {
                    case Block.Y:
                        _vsBlockManager.ParticleEffect(target[i].blockTransform.position, Block.Y);
                        _vsBlockManager.yBlockLists[user].Remove(target[i]);
                        break;
                    case Block.R:
                        _vsBlockManager.ParticleEffect(target[i].blockTransform.position, Block.R);
                        _vsBlockManager.rBlockLists[user].Remove(target[i]);
                        break;
                    case Block.G:
                        _vsBlockManager.ParticleEffect(target[i].blockTransform.position, Block.G);
                        _vsBlockManager.gBlockLists[user].Remove(target[i]);
                        break;
                    case Block.B:
                        _vsBlockManager.ParticleEffect(target[i].blockTransform.position, Block.B);
                        _vsBlockManager.bBlockLists[user].Remove(target[i]);
                        break;
                    default:
                        _vsBlockManager.ParticleEffect(target[i].blockTransform.position, Block.NONE);
                        break;
                }

                target[i].type = Block.NONE;
                target[i].blockTransform.tag = "ready";
                target[i].blockTransform.position = new Vector3(0, -30, 0);
                _vsBlockManager.restBlockLists[user].Add(target[i]);
                _vsBlockManager.workBlockLists[user].Remove(target[i]);
                target[i].blockRenderer.enabled = false;
                target[i].blockChildRenderer.enabled = false;
                target[i].selected = false;
            }
            // One HpIncrease call for the player given by user, with the batch size.
            Singleton<VSManager>.Instance.HpIncrease(user, n);
        }
    }

    /// <summary>
    /// Loads every item table from an XML document. Item nodes under DataSet/Items are read in
    /// document order: node i fills row i of the cost and spawn-rate tables. Each effect table is
    /// then read from the node at its item's ZODIAC index, so the nodes must follow ZODIAC order.
    /// More than twelve Item nodes, or more than eleven values in any list, overrun the fixed
    /// arrays and throw. Values the XML leaves out keep the entries already there. It must run
    /// before ItemInit.
    /// </summary>
    public void SetXMLValue(XmlDocument xml)
    {
        // The document is expected as DataSet, then Items, then one Item per zodiac sign. Each
        // Item holds UpgradeCost/Cost and SpawnRates/Rate lists, plus the effect-specific lists
        // read further down.
        XmlNodeList nodeList = xml.SelectNodes("DataSet/Items/Item");

        // The outer index is both the node's position and the table row, so row i always matches
        // ZODIAC value i.
        for (int i = 0; i < nodeList.Count; i++)
        {
            XmlNodeList costList = nodeList[i].SelectNodes("UpgradeCost/Cost");

            for (int j = 0; j < costList.Count; j++)
            {
                // int.Parse uses the current culture and throws FormatException on text that is
                // not a number, and the result converts implicitly to ObscuredInt.
                itemUpgradeCosts[i][j] = int.Parse(costList[j].InnerText);
            }

            // The spawn rates are read from the same node, so an item's costs and rates always
            // come from one Item element.
            XmlNodeList rateList = nodeList[i].SelectNodes("SpawnRates/Rate");

            for (int j = 0; j < rateList.Count; j++)
            {
                // float.Parse also follows the current culture's decimal separator.
                itemSpawnRates[i][j] = float.Parse(rateList[j].InnerText);
            }
        }

        //Taurus
        XmlNodeList taurusScoreRateList = nodeList[(int)ZODIAC.TAURUS].SelectNodes("ScoreRate/Rate");

        // Taurus's node supplies ScoreRate/Rate, one value per level starting at level 0.
        for (int i = 0; i < taurusScoreRateList.Count; i++)
        {
            taurusScoreRateLevel[i] = float.Parse(taurusScoreRateList[i].InnerText);
        }

        //Gemini
        XmlNodeList geminiCoinRateList = nodeList[(int)ZODIAC.GEMINI].SelectNodes("CoinRate/Rate");

        // Gemini's CoinRate list. Its first value is also what GeminiCoroutine restores when the
        // boost ends.
        for (int i = 0; i < geminiCoinRateList.Count; i++)
        {
            geminiCoinRateLevel[i] = float.Parse(geminiCoinRateList[i].InnerText);
        }

        //Virgo
        XmlNodeList virgoFeverTimePlusList = nodeList[(int)ZODIAC.VIRGO].SelectNodes("FeverTimePlus/Plus");

        // Virgo's FeverTimePlus/Plus values, one per level, copied by Virgo into
        // virgoFeverTimePlus.
        for (int i = 0; i < virgoFeverTimePlusList.Count; i++)
        {
            virgoFeverTimePlusLevel[i] = float.Parse(virgoFeverTimePlusList[i].InnerText);
        }

        //Libra
        XmlNodeList libraDestroyCountList = nodeList[(int)ZODIAC.LIBRA].SelectNodes("DestroyCount/Count");

        // Libra's DestroyCount/Count values, parsed as integers because they bound Libra's loop.
        for (int i = 0; i < libraDestroyCountList.Count; i++)
        {
            libraDestroyCountLevel[i] = int.Parse(libraDestroyCountList[i].InnerText);
        }

        //Scorpius
        XmlNodeList scorpiusExplosionTimeList = nodeList[(int)ZODIAC.SCORPIUS].SelectNodes("ExplosionTime/Time");

        // Scorpius's ExplosionTime/Time values in seconds, used as the WaitForSeconds delay.
        for (int i = 0; i < scorpiusExplosionTimeList.Count; i++)
        {
            scorpiusExplosionTimeLevel[i] = float.Parse(scorpiusExplosionTimeList[i].InnerText);
        }

        //Aquarius
        XmlNodeList aquariusHealingRateList = nodeList[(int)ZODIAC.AQUARIUS].SelectNodes("HealingRate/Rate");

        // Aquarius's HealingRate list. Its first value is also the rate restored when the boost
        // ends.
        for (int i = 0; i < aquariusHealingRateList.Count; i++)
        {
            aquariusHealingRateLevel[i] = float.Parse(aquariusHealingRateList[i].InnerText);
        }

        //Pisces
        XmlNodeList piscesCoinRateList = nodeList[(int)ZODIAC.PISCES].SelectNodes("CoinRate/Rate");

        // The Pisces node carries three lists, read in turn into the coin, score and healing
        // tables.
        for (int i = 0; i < piscesCoinRateList.Count; i++)
        {
            piscesCoinRateLevel[i] = float.Parse(piscesCoinRateList[i].InnerText);
        }
        // Pisces's ScoreRate list, read from the same node as its CoinRate.
        XmlNodeList piscesScoreRateList = nodeList[(int)ZODIAC.PISCES].SelectNodes("ScoreRate/Rate");

        for (int i = 0; i < piscesScoreRateList.Count; i++)
        {
            piscesScoreRateLevel[i] = float.Parse(piscesScoreRateList[i].InnerText);
        }
        // Pisces's HealingRate list. This table is separate from the Aquarius one, though both use
        // the HealingRate/Rate path.
        XmlNodeList piscesHealingRateList = nodeList[(int)ZODIAC.PISCES].SelectNodes("HealingRate/Rate");

        for (int i = 0; i < piscesHealingRateList.Count; i++)
        {
            piscesHealingRateLevel[i] = float.Parse(piscesHealingRateList[i].InnerText);
        }

        //Gemini
        XmlNodeList geminiHoldingTimeList = nodeList[(int)ZODIAC.GEMINI].SelectNodes("HoldingTime/Time");

        // The Gemini node is read a second time for HoldingTime/Time, the boost duration in
        // seconds.
        for (int i = 0; i < geminiHoldingTimeList.Count; i++)
        {
            geminiHoldingTimeLevel[i] = float.Parse(geminiHoldingTimeList[i].InnerText);
        }

        //Leo
        XmlNodeList leoHoldingTimeList = nodeList[(int)ZODIAC.LEO].SelectNodes("HoldingTime/Time");

        // Leo's only table is its HoldingTime/Time list, the length of the ban suspension.
        for (int i = 0; i < leoHoldingTimeList.Count; i++)
        {
            leoHoldingTimeLevel[i] = float.Parse(leoHoldingTimeList[i].InnerText);
        }

        //Aquarius
        XmlNodeList aquariusHoldingTimeList = nodeList[(int)ZODIAC.AQUARIUS].SelectNodes("HoldingTime/Time");

        // The Aquarius node is read a second time for HoldingTime/Time, the duration that
        // AquariusCoroutine counts down.
        for (int i = 0; i < aquariusHoldingTimeList.Count; i++)
        {
            aquariusHoldingTimeLevel[i] = float.Parse(aquariusHoldingTimeList[i].InnerText);
        }
    }
}
