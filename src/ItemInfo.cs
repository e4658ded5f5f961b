using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One item as the player has it: its icons, level and the cost and spawn rate for that level.
/// </summary>
public struct ItemInfo
{
    public int itemIndex;
    public string zodiacName;
    public Sprite itemIcon;
    public Sprite itemLockIcon;
    public ObscuredInt level;
    public ObscuredInt upgradeCost;
    public ObscuredFloat spawnRate;
}
