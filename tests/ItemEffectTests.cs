/*
 * Drives each zodiac item of ItemManager against a play scene built by Scenes, then checks the
 * board lists, HP, rates and ban state that the item leaves behind. Each test builds a mode with
 * its block manager beside a boot item system. It calls one item, passing an "x:y:z" position
 * where the item takes one, and advances frames with Scenes.Run when an effect is timed. Board
 * checks go through Scenes.Pooled and the count of workBlockLists, which starts at size × size ×
 * layers. The last tests reuse one item system across modes and players to show that it follows
 * whichever managers are live.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// Each item used on a board and player built by the mode managers themselves.
/// </summary>
public class ItemEffectTests
{
    public ItemEffectTests()
    {
        // xUnit builds a new instance for every test, so clearing here gives each test an empty
        // engine, an empty save and a fixed random seed.
        Scenes.Clear();
    }

    [Fact]
    public void Aries_pools_the_active_unselected_neighbours_and_heals_by_their_count()
    {
        var (items, game, board) = Scenes.Game(layers: 3);
        // Marking the block below the target as selected shows that Aries skips blocks in the
        // player's chain, so only five of the six faces of (2,1,2) are pooled.
        BlockComponents selected = board.blocks[2, 1, 1];
        board.selectedBlockLists.Add(selected);
        BlockComponents[] neighbours = { board.blocks[1, 1, 2], board.blocks[3, 1, 2], board.blocks[2, 0, 2], board.blocks[2, 2, 2], board.blocks[2, 1, 3] };

        items.Aries("2:1:2");

        Assert.All(neighbours, block => Assert.True(Scenes.Pooled(board, block)));
        // Pooled blocks are moved to y = -30.
        Assert.Equal(new Vector3(0, -30, 0), neighbours[0].blockTransform.position);
        Assert.False(Scenes.Pooled(board, selected));
        // A 5×5×3 board holds 75 blocks, less the five pooled.
        Assert.Equal(5 * 5 * 3 - 5, board.workBlockLists.Count);
        // HP starts at 50 and rises by one per pooled block at level 1: 50 + 5 = 55.
        Assert.Equal(55f, game.hp);

        // A corner of the top layer has three neighbours, on a board of fewer layers than its size.
        items.Aries("0:2:0");
        // (1,2,0), (0,1,0) and (0,2,1) go, because y = 2 is the top of three layers: 70 - 3 = 67.
        Assert.Equal(5 * 5 * 3 - 8, board.workBlockLists.Count);
        Assert.True(Scenes.Pooled(board, board.blocks[0, 1, 0]));
    }

    [Fact]
    public void Taurus_Virgo_and_Pisces_set_their_rates_from_the_level_for_one_player()
    {
        var (items, _, _) = Scenes.Game(level: 4);

        items.Taurus();
        items.Virgo();
        // Pisces takes a player index; with 1 it fills only the second player's rates, so
        // piscesHealingRate stays 1, just as Taurus leaves taurusScoreRate2 at 1.
        items.Pisces(1);

        Assert.Equal(1.4f, (float)items.taurusScoreRate);
        Assert.Equal(2f, (float)items.virgoFeverTimePlus);
        Assert.Equal(new[] { 1.2f, 1.2f, 1.2f }, new float[] { items.piscesCoinPlusRate2, items.piscesScoreRate2, items.piscesHealingRate2 });
        Assert.Equal(1f, (float)items.piscesHealingRate);
        Assert.Equal(1f, (float)items.taurusScoreRate2);
    }

    [Fact]
    public void Gemini_and_Aquarius_hold_their_rate_for_the_holding_time_and_use_restarts_it()
    {
        var (items, game, _) = Scenes.Game();

        items.Gemini();
        items.Aquarius();
        Assert.Equal(1.1f, (float)items.geminiCoinPlusRate);
        Scenes.Run(3f);
        // The second use at three seconds restarts the hold, so at six seconds Gemini still holds
        // 1.1 while Aquarius, used only at zero, is back to 1; the hold is therefore longer than
        // three seconds and shorter than six.
        items.Gemini();
        Scenes.Run(3f);

        Assert.Equal(1.1f, (float)items.geminiCoinPlusRate);
        Assert.Equal(1f, (float)items.aquariusHealingRate);
        // This puts the last Gemini use 5.5 seconds back, past its hold.
        Scenes.Run(2.5f);
        Assert.Equal(1f, (float)items.geminiCoinPlusRate);

        items.Aquarius();
        // Healing 10 gives 11 while Aquarius holds its level-1 rate: 50 + 11 = 61.
        game.HpIncrease(10);
        Assert.Equal(61f, game.hp);
        // Healing past the maximum stops at maxHp.
        game.HpIncrease(100);
        Assert.Equal(game.maxHp, game.hp);
    }

    [Fact]
    public void Cancer_pools_the_column_at_x_and_z()
    {
        var (items, _, board) = Scenes.Game(layers: 3);

        // The y of the position plays no part; all three layers at x = 1, z = 3 go.
        items.Cancer("1:2:3");

        Assert.All(Enumerable.Range(0, 3), y => Assert.True(Scenes.Pooled(board, board.blocks[1, y, 3])));
        Assert.Equal(5 * 5 * 3 - 3, board.workBlockLists.Count);
    }

    [Fact]
    public void Leo_ends_the_ban_fades_the_warnings_and_pauses_the_ban_loop_for_its_holding_time()
    {
        var (items, game, _) = Scenes.Game(bans: new[] { Block.R });
        // With a ban every second lasting two seconds, R is banned and the warning alpha is above
        // 0.4 by 1.5 s.
        Scenes.Run(1.5f);
        Assert.Equal(Block.R, game.banBlock);
        Assert.True(game.warning[0].color.a > 0.4f);

        // Without the pause the loop would ban again from the fourth second to the sixth.
        items.Leo();
        // At 5 s the ban is over and the second warning is fully transparent.
        Scenes.Run(3.5f);

        Assert.Equal(Block.NONE, game.banBlock);
        Assert.Equal(0f, game.warning[1].color.a);
        // By 8 s the paused loop has resumed and bans R again.
        Scenes.Run(3f);
        Assert.Equal(Block.R, game.banBlock);

        // In a mode without bans the loop that Leo restarts bans nothing and the game goes on.
        Scenes.Clear();
        // Clearing drops the main mode, so this challenge scene has no bans, and thirty seconds of
        // frames must pass with no ban set.
        var (_, challenge, _) = Scenes.PlayScene<ChallengeManager, ChallengeBlockManager>();
        Scenes.Items(Scenes.Levels(1)).Leo();
        Scenes.Run(30f);
        Assert.Equal(Block.NONE, challenge.banBlock);
    }

    [Fact]
    public void Libra_pools_the_level_count_of_unselected_blocks_of_its_colour_only()
    {
        var (items, _, board) = Scenes.Game(level: 3);
        // The first ten red blocks stand for a chain in progress and must survive Libra.
        var selected = board.rBlockLists.Take(10).ToList();
        board.selectedBlockLists.AddRange(selected);
        int red = board.rBlockLists.Count;

        items.Libra(Block.R);
        items.Libra(Block.Y);

        // The two calls together take five blocks, all of them red, so the yellow call removes
        // none.
        Assert.Equal(red - 5, board.rBlockLists.Count);
        Assert.Equal(125 - 5, board.workBlockLists.Count);
        Assert.All(selected, block => Assert.Contains(block, board.rBlockLists));

        // A chain of every red block leaves nothing to pick, and so does a board with no red.
        board.selectedBlockLists.AddRange(board.rBlockLists.Except(selected));
        // Running on a task with a two-second limit makes a search that never finds a candidate
        // fail the test instead of hanging it.
        Assert.True(Task.Run(() => items.Libra(Block.R)).Wait(2000));
        Assert.Equal(red - 5, board.rBlockLists.Count);
        board.selectedBlockLists.Clear();
        // red / 5 + 1 calls of up to five blocks each cover the red - 5 left; with red = 25, six
        // calls could take thirty of the twenty left, so the last calls meet a board with no red.
        for (int i = 0; i <= red / 5; i++) items.Libra(Block.R);
        Assert.Empty(board.rBlockLists);
    }

    [Fact]
    public void Scorpius_pools_the_cube_around_the_position_after_its_delay()
    {
        var (items, _, board) = Scenes.Game();

        items.Scorpius("4:2:0");
        // At level 1 nothing is pooled at 4.5 s, and by 4.7 s the explosion has run.
        Scenes.Run(4.5f);
        Assert.Equal(125, board.workBlockLists.Count);
        Scenes.Run(0.2f);

        // The board clips the cube around (4,2,0) to x 3–4, y 1–3 and z 0–1, so 2 × 3 × 2 = 12
        // blocks go.
        Assert.Equal(125 - 2 * 3 * 2, board.workBlockLists.Count);
        Assert.True(Scenes.Pooled(board, board.blocks[3, 1, 1]));
    }

    [Fact]
    public void Sagittarius_adds_a_fever_point_only_when_the_link_differs_from_the_last_of_the_combo()
    {
        var (items, game, board) = Scenes.Game();

        // An empty feverCombo counts as a different link, so the first use adds a point; G after G
        // adds none and R after G adds one, giving 2.
        Assert.True(items.Sagittarius(Block.G));
        board.feverCombo.Add(Block.G);
        Assert.False(items.Sagittarius(Block.G));
        Assert.True(items.Sagittarius(Block.R));

        Assert.Equal(2, game.fever);
    }

    [Fact]
    public void Capricornus_pools_one_whole_line_through_the_position_along_x_or_z()
    {
        var (items, _, board) = Scenes.Game(layers: 2);

        items.Capricornus("3:1:2");

        bool alongX = Enumerable.Range(0, 5).All(i => Scenes.Pooled(board, board.blocks[i, 1, 2]));
        bool alongZ = Enumerable.Range(0, 5).All(i => Scenes.Pooled(board, board.blocks[3, 1, i]));
        // Both lines share (3,1,2), so the exclusive-or shows that exactly one line went, and the
        // count of 50 - 5 agrees.
        Assert.True(alongX ^ alongZ);
        Assert.Equal(5 * 5 * 2 - 5, board.workBlockLists.Count);
    }

    [Fact]
    public void An_item_used_by_player_2_in_VS_acts_on_player_2_only()
    {
        GameObject play = new GameObject("VS");
        // HP is set in the initializer, one value per player, before the first frame starts the
        // manager.
        VSManager vs = play.AddComponent<VSManager>(manager => manager.hp = new[] { 50f, 50f });
        VSBlockManager board = play.AddComponent<VSBlockManager>();
        ItemManager items = Scenes.Items(Scenes.Levels(1));

        // The centre of a 5×5×5 board has six neighbours; index 1 sends the pooling and the heal
        // to the second player's lists and HP only.
        items.Aries("2:2:2", 1);

        Assert.Equal(125 - 6, board.workBlockLists[1].Count);
        Assert.Equal(6, board.restBlockLists[1].Count);
        Assert.Equal(125, board.workBlockLists[0].Count);
        Assert.Equal(new[] { 50f, 56f }, vs.hp);
    }

    [Fact]
    public void Items_act_on_the_board_and_player_of_whichever_single_player_mode_runs_now()
    {
        // One item system outlives every play scene.
        ItemManager items = Scenes.Items(Scenes.Levels(1));

        AriesActsOn<GameManager, GameBlockManager>(items);
        AriesActsOn<ChallengeManager, ChallengeBlockManager>(items);
        AriesActsOn<SuddenDeathManager, SuddenDeathBlockManager>(items);
        AriesActsOn<DoubleStepManager, DoubleStepBlockManager>(items);
        AriesActsOn<NoMercyManager, NoMercyBlockManager>(items);
        AriesActsOn<OffBeatManager, OffBeatBlockManager>(items);
        AriesActsOn<DontStopManager, DontStopBlockManager>(items);
    }

    /// <summary>
    /// Plays one mode, then leaves it as loading the next scene would, so the next mode's items
    /// must not find this one's destroyed managers.
    /// </summary>
    static void AriesActsOn<TMode, TBoard>(ItemManager items) where TMode : ModeManager<TMode>, new() where TBoard : BlockManager<TBoard>, new()
    {
        var (play, mode, board) = Scenes.PlayScene<TMode, TBoard>();
        // One frame starts the new mode's managers before the item is used.
        Engine.Frame(Scenes.Frame);

        items.Aries("2:2:2");

        // Six neighbours of the centre are pooled and healed: 50 + 6 = 56.
        Assert.Equal(125 - 6, board.workBlockLists.Count);
        Assert.Equal(56f, mode.hp);
        // Destroying the scene object leaves the item system to find the next mode's managers.
        Object.Destroy(play);
    }
}
