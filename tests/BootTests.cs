/*
 * Checks what the start-up pieces decide, using frames run through Engine.Frame: the texture
 * limit, anti-aliasing and CRT effect chosen from memory size, a saved choice and the measured
 * frame rate, and the splash scene loaded afterwards. It also checks the app info read from the
 * version, platform and language, and which network a plain or rewarded ad goes to. The ad tests
 * set which placements and networks are ready, then count what Advertisement.shown and
 * Vungle.played recorded.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The boot scene: quality settings by memory, app info, and the ads.
/// </summary>
public class BootTests
{
    /// <summary>
    /// xUnit creates a new instance of this class for each test, so Scenes.Clear runs before every
    /// test, including those that never call Boot.
    /// </summary>
    public BootTests()
    {
        Scenes.Clear();
    }

    /// <summary>
    /// Boots a fresh install with the CRT choice saved (or not), and runs frames at the rate given
    /// for the seconds given.
    /// </summary>
    static void Boot(int memory, bool? savedCrt = null, float fps = 60f, float seconds = 1.2f)
    {
        // Cleared again here because one test boots several times in a row, and each boot is meant
        // to start as a fresh install.
        Scenes.Clear();
        SystemInfo.systemMemorySize = memory;

        if (savedCrt.HasValue)
        {
            // Saved before Initialization is added, so the boot finds the choice already there; a
            // null savedCrt leaves the key unset.
            ObscuredPrefs.SetBool("CRTEffect", savedCrt.Value);
        }

        new GameObject("Initialization").AddComponent<Initialization>();
        Scenes.Items(null);

        // At the defaults this runs about 72 frames of 1/60 s; with seconds 0 it runs none, so the
        // asserts then see only what adding Initialization did.
        for (float time = 0f; time < seconds; time += 1f / fps)
        {
            Engine.Frame(1f / fps);
        }
    }

    static bool Crt()
    {
        return Singleton<Manager>.Instance.crtEffect;
    }

    /// <summary>
    /// A masterTextureLimit of n makes Unity skip the top n mipmap levels, so 3 at 1000 MB gives
    /// eighth-size textures and 0 at 4000 MB full size; 2x anti-aliasing starts at 2500 MB.
    /// </summary>
    [Theory]
    [InlineData(1000, 3, 0)]
    [InlineData(1500, 2, 0)]
    [InlineData(2000, 1, 0)]
    [InlineData(2500, 1, 2)]
    [InlineData(4000, 0, 2)]
    public void Each_memory_tier_sets_its_texture_limit_and_anti_aliasing_and_loads_the_splash(int memory, int textureLimit, int antiAliasing)
    {
        Boot(memory);

        Assert.Equal(textureLimit, QualitySettings.masterTextureLimit);
        Assert.Equal(antiAliasing, QualitySettings.antiAliasing);
        Assert.Equal("01_Splash", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void The_CRT_effect_follows_memory_the_saved_choice_and_the_measured_frame_rate()
    {
        // A saved true is overridden at 1000 MB and written back as false; the default of true
        // passed to GetBool shows that the key now holds false.
        Boot(1000, savedCrt: true, seconds: 0f);
        Assert.False(Crt());
        Assert.False(ObscuredPrefs.GetBool("CRTEffect", true));

        Boot(4000, savedCrt: false, seconds: 0f);
        Assert.False(Crt());
        Boot(4000, seconds: 0f);
        Assert.True(Crt());
        Assert.True(ObscuredPrefs.GetBool("CRTEffect"));

        // At 2000 MB no scene is active after 0.9 s, while the effect is on and the splash loaded
        // 0.2 s later, so this tier decides by measuring the frame rate for more than 0.9 s.
        Boot(2000, seconds: 0.9f);
        Assert.Null(SceneManager.GetActiveScene().name);
        Scenes.Run(0.2f);
        Assert.True(Crt());
        Assert.Equal("01_Splash", SceneManager.GetActiveScene().name);

        // A measured 20 frames a second turns the effect off and overwrites a saved true.
        Boot(2500, savedCrt: true, fps: 20f);
        Assert.False(Crt());
        Assert.False(ObscuredPrefs.GetBool("CRTEffect", true));
    }

    [Fact]
    public void App_info_packs_the_version_forces_the_App_Store_on_iOS_and_reads_the_country_from_the_language()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        Application.systemLanguage = SystemLanguage.Japanese;

        AppInfomation app = new GameObject("App").AddComponent<AppInfomation>(info => info.version = "2.11.5");

        // 2.11.5 packs as 2 * 10000 + 11 * 100 + 5 = 21105.
        Assert.Equal(21105, (int)app.clientVersion);
        Assert.Equal(OS.IOS, app.os);
        Assert.Equal(Market.APPSTORE, app.market);
        Assert.Equal(CountryCode.Japan, app.countryCode);
        Assert.Equal(2, (int)app.countryIndex);
    }

    [Fact]
    public void App_info_keeps_the_Android_market_and_gives_an_unlisted_language_ETC_with_index_1()
    {
        Application.systemLanguage = SystemLanguage.Unknown;

        AppInfomation app = new GameObject("App").AddComponent<AppInfomation>();

        Assert.Equal(OS.Android, app.os);
        Assert.Equal(Market.GOOGLEPLAY, app.market);
        Assert.Equal(CountryCode.ETC, app.countryCode);
        // countryIndex is not the CountryCode value: Japan's 2 matches its place in the enum, but
        // ETC, its last member, gets 1.
        Assert.Equal(1, (int)app.countryIndex);
    }

    static ADManager Ads()
    {
        // Created before the ad manager; the tests reach its audio sources through
        // Singleton<SoundManager>.Instance.
        new GameObject("Sound").AddComponent<SoundManager>(sound =>
        {
            sound.bgmAudio = new GameObject("BGM").AddComponent<AudioSource>();
            sound.fxAudio = new GameObject("FX").AddComponent<AudioSource>();
        });
        return new GameObject("Ads").AddComponent<ADManager>(ads =>
        {
            ads.vungleAndroidID = "android-app";
            ads.vungleIOSID = "ios-app";
        });
    }

    [Fact]
    public void Awake_initialises_Vungle_and_both_audio_sources_pause_for_a_Vungle_ad()
    {
        ADManager ads = Ads();
        SoundManager sound = Singleton<SoundManager>.Instance;
        // Starts true, so the assert below passes only if the start event ran and found both
        // sources stopped.
        bool playingDuringAd = true;
        Vungle.onAdStartedEvent += () => playingDuringAd = sound.bgmAudio.isPlaying || sound.fxAudio.isPlaying;
        Vungle.adReady = true;

        ads.ShowSimpleAD();

        Assert.Equal("android-app", Vungle.appId);
        Assert.Single(Vungle.played);
        Assert.False(playingDuringAd);
        Assert.True(sound.bgmAudio.isPlaying && sound.fxAudio.isPlaying);
    }

    [Fact]
    public void A_plain_ad_falls_back_to_the_other_network_but_not_when_the_rate_skips_it()
    {
        ADManager ads = Ads();
        Advertisement.readyPlacements.Add("video");

        for (int i = 0; i < 6; i++) ads.ShowSimpleAD();
        Assert.Equal(6, Advertisement.shown.Count);
        Assert.Empty(Vungle.played);

        Advertisement.readyPlacements.Clear();
        Vungle.adReady = true;
        for (int i = 0; i < 6; i++) ads.ShowSimpleAD();
        Assert.Equal(6, Vungle.played.Count);
        Assert.Equal(false, Vungle.played[0]["incentivized"]);

        Advertisement.readyPlacements.Add("video");
        // A rate of 0 skips every ad even with both networks ready, so neither count moves.
        for (int i = 0; i < 6; i++) ads.ShowSimpleAD(0f);
        Assert.Equal(6, Advertisement.shown.Count);
        Assert.Equal(6, Vungle.played.Count);
    }

    [Fact]
    public void A_rewarded_ad_runs_the_callback_of_the_network_that_shows_it_and_fails_when_none_can()
    {
        ADManager ads = Ads();
        var results = new List<string>();
        void Show(bool expected)
        {
            Assert.Equal(expected, ads.ShowRewardedAD(result => results.Add("Unity " + result), args => results.Add("Vungle " + args.IsCompletedView)));
        }

        Advertisement.readyPlacements.Add("rewardedVideo");
        Show(true);
        Assert.Equal(new[] { "Unity Finished" }, results);

        Advertisement.readyPlacements.Clear();
        Vungle.adReady = true;
        Show(true);
        Assert.Equal(new[] { "Unity Finished", "Vungle True" }, results);
        Assert.Equal(true, Vungle.played[0]["incentivized"]);
        Show(true);
        Assert.Equal(new[] { "Unity Finished", "Vungle True", "Vungle True" }, results);

        Advertisement.readyPlacements.Add("video");
        Vungle.adReady = false;
        // Only the plain placement is ready, and a rewarded ad does not use it, so the call
        // returns false and no callback runs.
        Show(false);
        Assert.Equal(3, results.Count);
    }
}
