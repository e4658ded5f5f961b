// Does Unity's part for one run of the game (scenes are not part of this project): it creates the
// boot scene's objects with their inspector values and runs frames until the splash scene loads,
// then opens one play scene, uses each item once and shows a plain and a rewarded ad.
// Optional arguments: memory size in MB (3000), platform (Android), system language (English).
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

SystemInfo.systemMemorySize = args.Length > 0 ? int.Parse(args[0]) : 3000;
Application.platform = args.Length > 1 ? Enum.Parse<RuntimePlatform>(args[1]) : RuntimePlatform.Android;
Application.systemLanguage = args.Length > 2 ? Enum.Parse<SystemLanguage>(args[2]) : SystemLanguage.English;

// The boot scene.
GameObject boot = new GameObject("Boot");
boot.AddComponent<Manager>();
boot.AddComponent<User>(user => user.maxStage = 12);
ItemManager items = boot.AddComponent<ItemManager>();
boot.AddComponent<SoundManager>(sound =>
{
    sound.bgmAudio = new GameObject("BGM").AddComponent<AudioSource>();
    sound.fxAudio = new GameObject("FX").AddComponent<AudioSource>();
});
AppInfomation app = boot.AddComponent<AppInfomation>();
ADManager ads = boot.AddComponent<ADManager>();
boot.AddComponent<ServerInterface_Secure>();
boot.AddComponent<Initialization>();

const float frame = 1f / 60f;
void Run(float seconds)
{
    for (float time = 0f; time < seconds; time += frame) Engine.Frame(frame);
}

while (SceneManager.GetActiveScene().name != "01_Splash") Engine.Frame(frame);

Console.WriteLine("Boot, " + SystemInfo.systemMemorySize + " MB: texture limit " + QualitySettings.masterTextureLimit
    + ", anti-aliasing " + QualitySettings.antiAliasing + ", CRT effect " + Singleton<Manager>.Instance.crtEffect
    + ", scene " + SceneManager.GetActiveScene().name);
Console.WriteLine("App: client version " + app.clientVersion + ", OS " + app.os + ", market " + app.market
    + ", country " + app.countryCode + " (" + app.countryIndex + ")");
for (int i = 0; i < (int)ZODIAC.END; i++)
{
    ItemInfo item = items.GetItem(i);
    Console.WriteLine("  " + item.zodiacName + ": level " + item.level + ", upgrade cost " + item.upgradeCost + ", spawn rate " + item.spawnRate);
}

// Every item is raised to level 1, so that each one has an effect.
for (int i = 0; i < (int)ZODIAC.END; i++) items.ItemLevelAdd(i);
Console.WriteLine("Saved levels: " + items.GetItemLevelString());

// The play scene of the main mode: bans of R, G or B, and a 5 x 5 x 5 board.
GameObject play = new GameObject("Play");
GameManager game = play.AddComponent<GameManager>(mode =>
{
    mode.banOrder = new[] { Block.R, Block.G, Block.B };
    mode.banInterval = 1f;
    mode.hp = 50f;
    mode.warning = new[] { new GameObject("Warning").AddComponent<SpriteRenderer>(), new GameObject("Warning").AddComponent<SpriteRenderer>() };
});
GameBlockManager board = play.AddComponent<GameBlockManager>();
Run(1.5f);

void Remove(string use, Action item, float seconds = 0f)
{
    int active = board.workBlockLists.Count;
    float hp = game.hp;
    item();
    Run(seconds);
    Console.WriteLine(use + ": " + (active - board.workBlockLists.Count) + " blocks removed, HP " + hp + " -> " + game.hp);
}

Block ban = game.banBlock;
items.Leo();
Console.WriteLine("Leo: ban " + ban + " -> " + game.banBlock);
Remove("Aries at 2:2:2", () => items.Aries("2:2:2"));
Remove("Cancer at 1:0:1", () => items.Cancer("1:0:1"));
Remove("Libra on R", () => items.Libra(Block.R));
Remove("Scorpius at 3:3:3, after its delay", () => items.Scorpius("3:3:3"), items.scorpiusExplosionTimeLevel[1] + frame);
Remove("Capricornus at 0:4:0", () => items.Capricornus("0:4:0"));
Console.WriteLine("Sagittarius linking G: fever point added " + items.Sagittarius(Block.G) + ", fever " + game.fever);
items.Taurus();
items.Gemini();
items.Virgo();
items.Aquarius();
items.Pisces();
Console.WriteLine("Taurus score rate " + items.taurusScoreRate + ", Gemini coin rate " + items.geminiCoinPlusRate
    + ", Virgo fever time +" + items.virgoFeverTimePlus + ", Aquarius healing rate " + items.aquariusHealingRate
    + ", Pisces coin/score/healing rates " + items.piscesCoinPlusRate + "/" + items.piscesScoreRate + "/" + items.piscesHealingRate);
Run(items.geminiHoldingTimeLevel[1]);
Console.WriteLine("After the holding time: Gemini coin rate " + items.geminiCoinPlusRate + ", Aquarius healing rate "
    + items.aquariusHealingRate + ", ban " + game.banBlock);

// Only Vungle has a plain ad and only Unity Ads a rewarded one.
Vungle.adReady = true;
ads.ShowSimpleAD();
Console.WriteLine("Plain ad: Vungle played " + Vungle.played.Count + ", audio playing again " + Singleton<SoundManager>.Instance.bgmAudio.isPlaying);
Vungle.adReady = false;
Advertisement.readyPlacements.Add("rewardedVideo");
bool shown = ads.ShowRewardedAD(result => Console.WriteLine("Rewarded ad (Unity Ads): " + result), result => Console.WriteLine("Rewarded ad (Vungle): completed " + result.IsCompletedView));
Console.WriteLine("Rewarded ad shown: " + shown + ", Unity Ads placements shown: " + string.Join(", ", Advertisement.shown));
