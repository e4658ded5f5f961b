using System;
using System.Xml;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Persistent game-wide settings and text helpers. On Start it loads the item tables and the saved
/// item levels and starts the item system.
/// </summary>
public class Manager : Singleton<Manager>
{
    [NonSerialized] public bool crtEffect;

    void Start()
    {
        ItemManager itemManager = Singleton<ItemManager>.Instance;

        XmlDocument xml = new XmlDocument();
        xml.LoadXml(Resources.Load<TextAsset>("ItemData").text);
        itemManager.SetXMLValue(xml);

        // The levels are saved by ItemLevelAdd; before the first upgrade every item is at level 0.
        int[] savedLevel = ObscuredPrefs.HasKey("ItemLevel")
            ? StringParserToInt(ObscuredPrefs.GetString("ItemLevel"), ':')
            : new int[(int)ZODIAC.END];
        itemManager.SetItemLevelArray(Array.ConvertAll(savedLevel, level => (ObscuredInt)level));

        // ItemInit reads the tables and the level array set above; the selections copy its items.
        itemManager.ItemInit();
        itemManager.SelectedItemInit();
    }

    /// <summary>
    /// Splits text at each separator: "2:0:3" gives "2", "0" and "3".
    /// </summary>
    public string[] StringParser(string text, char separator)
    {
        return text.Split(separator);
    }

    /// <summary>
    /// Splits text at each separator and reads every part as a whole number: "-1:4:-1" gives -1, 4
    /// and -1.
    /// </summary>
    public int[] StringParserToInt(string text, char separator)
    {
        return Array.ConvertAll(StringParser(text, separator), int.Parse);
    }
}
