/// <summary>
/// The twelve items; the value is the item index, in the order of ItemManager's item methods.
/// </summary>
public enum ZODIAC
{
    ARIES, TAURUS, GEMINI, CANCER, LEO, VIRGO, LIBRA, SCORPIUS, SAGITTARIUS, CAPRICORNUS, AQUARIUS, PISCES, END
}

/// <summary>
/// The colour of a block of the grid; NONE is a pooled block or no colour at all.
/// </summary>
public enum Block
{
    NONE, Y, R, G, B, ITEM_SAGITTARIUS
}

public enum OS
{
    Android, IOS, ETC
}

/// <summary>
/// The store the build is sold in; set in the inspector for Android, forced on iOS.
/// </summary>
public enum Market
{
    GOOGLEPLAY, APPSTORE
}

public enum CountryCode
{
    Korea, USA, Japan, Germany, Russia, France, Spain, Italy, Indonesia, Thailand, Taiwan, Turkey, Portugal, ETC
}
