using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localised texts by id, read from Resources/Localization/&lt;Language&gt;. A language without its
/// own table uses the English one.
/// </summary>
public class FHLocalization : ManualSingletonMono<FHLocalization>
{
    public enum Language
    {
        English,
        Vietnamese,
        Chinese,
        Korean,
        Japanese,
        Taiwanese
    }

    /// <summary>Named texts; each value is the id of its text in the table.</summary>
    public enum TID
    {
        OCCUPY_BATTLE_100 = 9100,
        OCCUPY_BATTLE_101 = 9101,
        OCCUPY_BATTLE_102 = 9102,
        OCCUPY_BATTLE_104 = 9104,
        OCCUPY_BATTLE_107 = 9107,
        BF_PLUGIN_NOTIFY_RETYPE_NICK = 9110,
        COD_FIREARMS_SURE = 9111
    }

    [Serializable]
    class TextRecord
    {
        public int id;
        public string text;
    }

    [Serializable]
    class TextTable
    {
        public List<TextRecord> rows;
    }

    public Language currLang { get; set; }

    Dictionary<int, string> m_Texts;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(transform.root.gameObject);
    }

    /// <summary>The fonts are part of the art, which this build does not carry.</summary>
    public void LoadFonts()
    {
    }

    public void SetLocale(Language language)
    {
        TextAsset asset = Resources.Load<TextAsset>("Localization/" + language);
        if (asset == null)
        {
            asset = Resources.Load<TextAsset>("Localization/" + Language.English);
        }
        m_Texts = new Dictionary<int, string>();
        foreach (TextRecord record in JsonUtility.FromJson<TextTable>(asset.text).rows)
        {
            m_Texts[record.id] = record.text;
        }
    }

    /// <summary>Switches the language and keeps it for the next start.</summary>
    public void ChangeLanguage(Language language)
    {
        currLang = language;
        SetLocale(language);
        SavedSettings.instance.language = language;
        SavedSettings.Save();
    }

    /// <summary>
    /// The text is formatted only when arguments are given; an unknown id gives the id itself.
    /// </summary>
    public string GetString(int id, params object[] args)
    {
        if (m_Texts == null)
        {
            SetLocale(currLang);
        }
        string text;
        if (!m_Texts.TryGetValue(id, out text))
        {
            return id.ToString();
        }
        return args.Length > 0 ? string.Format(text, args) : text;
    }

    public string GetString(TID id)
    {
        return GetString((int)id);
    }
}
