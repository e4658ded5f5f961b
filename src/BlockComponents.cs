using UnityEngine;

/// <summary>
/// One block of the grid: its colour, its transform and its two renderers, and whether it is part of
/// the player's current chain.
/// </summary>
public class BlockComponents
{
    public Block type;
    public Transform blockTransform;
    public Renderer blockRenderer;
    public Renderer blockChildRenderer;
    public bool selected;
}
