using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the seven single-player boards share: the grid of blocks, the lists that sort them and the
/// destroy effect. Each mode's block manager is a type of its own, so one mode's Instance never finds
/// another mode's board.
/// </summary>
public class BlockManager<T> : Singleton<T> where T : MonoBehaviour
{
    // The grid is _gridSize blocks along x and z and _gridLayerSize layers along y.
    public int _gridSize = 5;
    public int _gridLayerSize = 5;

    [NonSerialized] public BlockComponents[,,] blocks;
    // Active blocks are in workBlockLists and pooled ones in restBlockLists; the colour lists hold
    // the blocks of each colour.
    [NonSerialized] public List<BlockComponents> workBlockLists = new List<BlockComponents>();
    [NonSerialized] public List<BlockComponents> restBlockLists = new List<BlockComponents>();
    [NonSerialized] public List<BlockComponents> selectedBlockLists = new List<BlockComponents>();
    [NonSerialized] public List<BlockComponents> yBlockLists = new List<BlockComponents>();
    [NonSerialized] public List<BlockComponents> rBlockLists = new List<BlockComponents>();
    [NonSerialized] public List<BlockComponents> gBlockLists = new List<BlockComponents>();
    [NonSerialized] public List<BlockComponents> bBlockLists = new List<BlockComponents>();
    // The colours of the player's fever chain, in order.
    [NonSerialized] public List<Block> feverCombo = new List<Block>();

    void Start()
    {
        blocks = BlockGrid.Build(_gridSize, _gridLayerSize, workBlockLists, new[] { yBlockLists, rBlockLists, gBlockLists, bBlockLists });
    }

    public void ParticleEffect(Vector3 position, Block type)
    {
        BlockGrid.ParticleEffect(position, type);
    }
}

public class GameBlockManager : BlockManager<GameBlockManager> { }

public class ChallengeBlockManager : BlockManager<ChallengeBlockManager> { }

public class SuddenDeathBlockManager : BlockManager<SuddenDeathBlockManager> { }

public class DoubleStepBlockManager : BlockManager<DoubleStepBlockManager> { }

public class NoMercyBlockManager : BlockManager<NoMercyBlockManager> { }

public class OffBeatBlockManager : BlockManager<OffBeatBlockManager> { }

public class DontStopBlockManager : BlockManager<DontStopBlockManager> { }

/// <summary>
/// The VS board: one grid and one set of lists for each player, indexed by user (0 or 1).
/// </summary>
public class VSBlockManager : Singleton<VSBlockManager>
{
    public int _gridSize = 5;
    public int _gridLayerSize = 5;

    [NonSerialized] public BlockComponents[][,,] blocks = new BlockComponents[2][,,];
    [NonSerialized] public List<BlockComponents>[] workBlockLists = BlockGrid.PerPlayer<BlockComponents>();
    [NonSerialized] public List<BlockComponents>[] restBlockLists = BlockGrid.PerPlayer<BlockComponents>();
    [NonSerialized] public List<BlockComponents>[] selectedBlockLists = BlockGrid.PerPlayer<BlockComponents>();
    [NonSerialized] public List<BlockComponents>[] yBlockLists = BlockGrid.PerPlayer<BlockComponents>();
    [NonSerialized] public List<BlockComponents>[] rBlockLists = BlockGrid.PerPlayer<BlockComponents>();
    [NonSerialized] public List<BlockComponents>[] gBlockLists = BlockGrid.PerPlayer<BlockComponents>();
    [NonSerialized] public List<BlockComponents>[] bBlockLists = BlockGrid.PerPlayer<BlockComponents>();
    [NonSerialized] public List<Block>[] feverCombo = BlockGrid.PerPlayer<Block>();

    void Start()
    {
        for (int user = 0; user < 2; user++)
        {
            blocks[user] = BlockGrid.Build(_gridSize, _gridLayerSize, workBlockLists[user],
                new[] { yBlockLists[user], rBlockLists[user], gBlockLists[user], bBlockLists[user] });
        }
    }

    public void ParticleEffect(Vector3 position, Block type)
    {
        BlockGrid.ParticleEffect(position, type);
    }
}

/// <summary>
/// Builds a board and plays the destroy effect, for the single-player and the VS block managers.
/// </summary>
static class BlockGrid
{
    /// <summary>
    /// Fills every cell with an active block of a random colour among Y, R, G and B, each added to
    /// work and to its colour list (colourLists in the order Y, R, G, B).
    /// </summary>
    public static BlockComponents[,,] Build(int size, int layers, List<BlockComponents> work, List<BlockComponents>[] colourLists)
    {
        BlockComponents[,,] blocks = new BlockComponents[size, layers, size];

        for (int x = 0; x < size; x++)
        {
            for (int y = 0; y < layers; y++)
            {
                for (int z = 0; z < size; z++)
                {
                    GameObject blockObject = new GameObject("Block");
                    blockObject.transform.position = new Vector3(x, y, z);

                    BlockComponents block = new BlockComponents
                    {
                        type = (Block)UnityEngine.Random.Range((int)Block.Y, (int)Block.B + 1),
                        blockTransform = blockObject.transform,
                        blockRenderer = blockObject.AddComponent<Renderer>(),
                        blockChildRenderer = new GameObject("Block Child").AddComponent<Renderer>()
                    };

                    blocks[x, y, z] = block;
                    work.Add(block);
                    colourLists[block.type - Block.Y].Add(block);
                }
            }
        }

        return blocks;
    }

    /// <summary>
    /// Plays the destroy effect of the colour at the position; the effect is a blank placeholder.
    /// </summary>
    public static void ParticleEffect(Vector3 position, Block type)
    {
        new GameObject("Destroy Effect " + type).transform.position = position;
    }

    public static List<TItem>[] PerPlayer<TItem>()
    {
        return new[] { new List<TItem>(), new List<TItem>() };
    }
}
