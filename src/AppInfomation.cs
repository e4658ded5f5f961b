/*
 * Derives app-wide facts once at startup: a packed numeric client version from the version string,
 * the operating system, and a country code with its index chosen from the device language. The
 * non-serialized fields hold only these computed values and keep their defaults until Awake runs.
 */
using System;
using UnityEngine;

public class AppInfomation : Singleton<AppInfomation>
{
    /// <summary>
    /// Must be exactly three dot-separated integers; fewer parts or a non-number makes Awake throw
    /// while parsing.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredString version = "1.0.3";

    /// <summary>
    /// Set in the Inspector; Awake overrides it only on iOS.
    /// </summary>
    public Market market;

    [NonSerialized] public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt clientVersion;
    [NonSerialized] public OS os;
    [NonSerialized] public CountryCode countryCode;
    [NonSerialized] public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt countryIndex;

    void Awake()
    {
        string[] versionSplit = version.ToString().Split('.');
        int mainVersion = int.Parse(versionSplit[0]);
        int subVersion = int.Parse(versionSplit[1]);
        int updateVersion = int.Parse(versionSplit[2]);

        // Packs the major part, then minor and patch padded to two digits, into one comparable
        // integer. For example, 1.0.3 gives "1"+"00"+"03" = 10003, and 1.12.5 gives 11205. A minor
        // or patch above 99 takes three digits and no longer lines up.
        clientVersion = int.Parse(String.Format("{0}{1:D2}{2:D2}", mainVersion, subVersion, updateVersion));

        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                os = OS.Android;
                break;
            case RuntimePlatform.IPhonePlayer:
                os = OS.IOS;
                market = Market.APPSTORE;
                break;
            default:
                os = OS.ETC;
                break;
        }

        // countryIndex is a position from 0 to 12 that follows the order of these cases.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                countryCode = CountryCode.Korea;
                countryIndex = 0;
                break;
            case SystemLanguage.English:
                countryCode = CountryCode.USA;
                countryIndex = 1;
                break;
            case SystemLanguage.Japanese:
                countryCode = CountryCode.Japan;
                countryIndex = 2;
                break;
            case SystemLanguage.German:
                countryCode = CountryCode.Germany;
                countryIndex = 3;
                break;
            case SystemLanguage.Russian:
                countryCode = CountryCode.Russia;
                countryIndex = 4;
                break;
            case SystemLanguage.French:
                countryCode = CountryCode.France;
                countryIndex = 5;
                break;
            case SystemLanguage.Spanish:
                countryCode = CountryCode.Spain;
                countryIndex = 6;
                break;
            case SystemLanguage.Italian:
                countryCode = CountryCode.Italy;
                countryIndex = 7;
                break;
            case SystemLanguage.Indonesian:
                countryCode = CountryCode.Indonesia;
                countryIndex = 8;
                break;
            case SystemLanguage.Thai:
                countryCode = CountryCode.Thailand;
                countryIndex = 9;
                break;
            case SystemLanguage.ChineseTraditional:
                countryCode = CountryCode.Taiwan;
                countryIndex = 10;
                break;
            case SystemLanguage.Turkish:
                countryCode = CountryCode.Turkey;
                countryIndex = 11;
                break;
            case SystemLanguage.Portuguese:
                countryCode = CountryCode.Portugal;
                countryIndex = 12;
                break;
            // Every unlisted language shares index 1 with English while keeping its own ETC
            // country code.
            default:
                countryCode = CountryCode.ETC;
                countryIndex = 1;
                break;
        }
    }
}
