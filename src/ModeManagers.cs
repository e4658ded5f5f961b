using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// What the seven single-player mode managers share: the colour bans with their warnings, the fever
/// gauge and the player's HP. Each mode's manager is a type of its own, so one mode's Instance never
/// finds another mode's manager.
/// </summary>
public class ModeManager<T> : Singleton<T> where T : MonoBehaviour
{
    // The colours that a ban picks from; empty means this mode has no bans.
    public Block[] banOrder = new Block[0];
    // Seconds between two bans, and how long a ban lasts.
    public float banInterval = 10f;
    public float banTime = 5f;
    // Shown while a colour is banned.
    public SpriteRenderer[] warning = new SpriteRenderer[2];
    public float maxHp = 100f;
    public float hp = 100f;

    [NonSerialized] public Block banBlock = Block.NONE;
    [NonSerialized] public int fever;

    void Start()
    {
        StartCoroutine("RandomBan");
    }

    IEnumerator RandomBan()
    {
        return ModeRules.RandomBan(banOrder, banInterval, banTime, Ban);
    }

    void Ban(Block block)
    {
        banBlock = block;
        ModeRules.ShowWarnings(warning, block);
    }

    /// <summary>
    /// Ends the current ban and fades the warnings out.
    /// </summary>
    public void ClearBan()
    {
        Ban(Block.NONE);
    }

    public void FeverAdd(Block block, int point)
    {
        fever += point;
    }

    /// <summary>
    /// Heals by n times the player's healing rates from the items, up to max HP.
    /// </summary>
    public void HpIncrease(int n)
    {
        ItemManager itemManager = Singleton<ItemManager>.Instance;
        hp = ModeRules.Heal(hp, maxHp, n, itemManager.aquariusHealingRate, itemManager.piscesHealingRate);
    }
}

public class GameManager : ModeManager<GameManager> { }

public class ChallengeManager : ModeManager<ChallengeManager> { }

public class SuddenDeathManager : ModeManager<SuddenDeathManager> { }

public class DoubleStepManager : ModeManager<DoubleStepManager> { }

public class NoMercyManager : ModeManager<NoMercyManager> { }

public class OffBeatManager : ModeManager<OffBeatManager> { }

public class DontStopManager : ModeManager<DontStopManager> { }

/// <summary>
/// The VS mode manager: the same rules with a ban, warnings, fever gauge and HP for each player,
/// indexed by user (0 or 1).
/// </summary>
public class VSManager : Singleton<VSManager>
{
    public Block[] banOrder = new Block[0];
    public float banInterval = 10f;
    public float banTime = 5f;
    public SpriteRenderer[] warning1 = new SpriteRenderer[2];
    public SpriteRenderer[] warning2 = new SpriteRenderer[2];
    public float maxHp = 100f;
    public float[] hp = { 100f, 100f };

    [NonSerialized] public Block[] banBlock = { Block.NONE, Block.NONE };
    [NonSerialized] public int[] fever = new int[2];

    void Start()
    {
        StartCoroutine("RandomBan1");
        StartCoroutine("RandomBan2");
    }

    IEnumerator RandomBan1()
    {
        return ModeRules.RandomBan(banOrder, banInterval, banTime, block => Ban(0, block));
    }

    IEnumerator RandomBan2()
    {
        return ModeRules.RandomBan(banOrder, banInterval, banTime, block => Ban(1, block));
    }

    void Ban(int user, Block block)
    {
        banBlock[user] = block;
        ModeRules.ShowWarnings(user == 0 ? warning1 : warning2, block);
    }

    public void ClearBan(int user)
    {
        Ban(user, Block.NONE);
    }

    public void FeverAdd(int user, Block block, int point)
    {
        fever[user] += point;
    }

    /// <summary>
    /// Heals one player by n times that player's healing rates ("2" rates for player 2), up to max HP.
    /// </summary>
    public void HpIncrease(int user, int n)
    {
        ItemManager itemManager = Singleton<ItemManager>.Instance;

        if (user == 0)
        {
            hp[0] = ModeRules.Heal(hp[0], maxHp, n, itemManager.aquariusHealingRate, itemManager.piscesHealingRate);
        }
        else
        {
            hp[1] = ModeRules.Heal(hp[1], maxHp, n, itemManager.aquariusHealingRate2, itemManager.piscesHealingRate2);
        }
    }
}

/// <summary>
/// The ban loop, warnings and healing that the single-player and VS mode managers share.
/// </summary>
static class ModeRules
{
    /// <summary>
    /// Waits, bans a random colour of order, ends the ban after time seconds, and repeats; an empty
    /// order is a mode without bans, so nothing is banned.
    /// </summary>
    public static IEnumerator RandomBan(Block[] order, float interval, float time, Action<Block> ban)
    {
        while (order.Length > 0)
        {
            yield return new WaitForSeconds(interval);
            ban(order[UnityEngine.Random.Range(0, order.Length)]);
            yield return new WaitForSeconds(time);
            ban(Block.NONE);
        }
    }

    /// <summary>
    /// Fades the warnings in over a second while a colour is banned, and out when none is.
    /// </summary>
    public static void ShowWarnings(SpriteRenderer[] warning, Block banned)
    {
        foreach (SpriteRenderer sprite in warning)
        {
            DOTween.Kill(sprite);
            sprite.DOFade(banned == Block.NONE ? 0f : 1f, 1f).SetEase(Ease.Linear);
        }
    }

    public static float Heal(float hp, float maxHp, int n, float aquariusHealingRate, float piscesHealingRate)
    {
        return Math.Min(hp + n * aquariusHealingRate * piscesHealingRate, maxHp);
    }
}
