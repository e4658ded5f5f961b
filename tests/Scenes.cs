using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Advertisements;

// The engine stand-in is static, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the scenes that the game's scenes would hold, on an engine cleared for each test.
/// </summary>
static class Scenes
{
    public const float Frame = 1f / 60f;

    /// <summary>
    /// A fresh install on an Android phone with nothing saved and no ads loaded.
    /// </summary>
    public static void Clear()
    {
        Engine.Reset();
        ObscuredPrefs.DeleteAll();
        Advertisement.readyPlacements.Clear();
        Advertisement.shown.Clear();
        Vungle.adReady = false;
        Vungle.appId = null;
        Vungle.played.Clear();
        Vungle.onAdStartedEvent = null;
        Vungle.onAdFinishedEvent = null;
        Application.platform = RuntimePlatform.Android;
        Application.systemLanguage = SystemLanguage.English;
        UnityEngine.Random.InitState(7);
    }

    public static void Run(float seconds)
    {
        for (float time = 0f; time < seconds; time += Frame)
        {
            Engine.Frame(Frame);
        }
    }

    /// <summary>
    /// The save format of twelve items at one level.
    /// </summary>
    public static string Levels(int level)
    {
        return string.Join(":", Enumerable.Repeat(level.ToString("00"), 12));
    }

    /// <summary>
    /// The boot scene's item system, started by its first frame with the levels saved.
    /// </summary>
    public static ItemManager Items(string savedLevels, int maxStage = 12)
    {
        if (savedLevels != null)
        {
            ObscuredPrefs.SetString("ItemLevel", savedLevels);
        }

        GameObject boot = new GameObject("Boot");
        boot.AddComponent<Manager>();
        boot.AddComponent<User>(user => user.maxStage = maxStage);
        ItemManager items = boot.AddComponent<ItemManager>();
        boot.AddComponent<ServerInterface_Secure>();
        Engine.Frame(Frame);
        return items;
    }

    public static SpriteRenderer[] Warnings()
    {
        return new[] { new GameObject("Warning").AddComponent<SpriteRenderer>(), new GameObject("Warning").AddComponent<SpriteRenderer>() };
    }

    /// <summary>
    /// A play scene of one single-player mode at half HP, with bans (if any) for two seconds after
    /// every second; it starts on the next frame.
    /// </summary>
    public static (GameObject play, TMode mode, TBoard board) PlayScene<TMode, TBoard>(int size = 5, int layers = 5, Block[] bans = null)
        where TMode : ModeManager<TMode>, new() where TBoard : BlockManager<TBoard>, new()
    {
        GameObject play = new GameObject("Play");
        TMode mode = play.AddComponent<TMode>(manager =>
        {
            manager.hp = 50f;
            manager.banOrder = bans ?? new Block[0];
            manager.banInterval = 1f;
            manager.banTime = 2f;
            manager.warning = Warnings();
        });
        TBoard board = play.AddComponent<TBoard>(manager =>
        {
            manager._gridSize = size;
            manager._gridLayerSize = layers;
        });
        return (play, mode, board);
    }

    /// <summary>
    /// A play scene of the main mode beside the item system with every item at the level given.
    /// </summary>
    public static (ItemManager items, GameManager game, GameBlockManager board) Game(int level = 1, int size = 5, int layers = 5, Block[] bans = null)
    {
        var (_, game, board) = PlayScene<GameManager, GameBlockManager>(size, layers, bans);
        return (Items(Levels(level)), game, board);
    }

    /// <summary>
    /// Whether the block was pooled as TargetDestroy pools it.
    /// </summary>
    public static bool Pooled<TBoard>(BlockManager<TBoard> board, BlockComponents block) where TBoard : BlockManager<TBoard>
    {
        return board.restBlockLists.Contains(block) && !board.workBlockLists.Contains(block) && block.type == Block.NONE
            && !new[] { board.yBlockLists, board.rBlockLists, board.gBlockLists, board.bBlockLists }.Any(list => list.Contains(block))
            && block.blockTransform.tag == "ready" && !block.blockRenderer.enabled && !block.blockChildRenderer.enabled;
    }
}
