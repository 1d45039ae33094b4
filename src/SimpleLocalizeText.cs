/*
 * Looks up short UI strings in a fixed in-code table keyed by their English text and returns the
 * entry for the current language. The static constructor fills the table once through
 * AddLocalizeRecord before first use, and Get takes the language from FHLocalization whenever that
 * instance exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimpleLocalizeText
{
    /// <summary>
    /// One row of translations; a field stays null when AddLocalizeRecord was not given its
    /// argument.
    /// </summary>
    private class LocalizeRecord
    {
        public string english;
        public string vietnamese;
        public string chinese;
        public string korean;
        public string japanese;

        public string taiwanese;
    }

    /// <summary>
    /// Holds the last language read, so Get still has one when FHLocalization is absent; before any
    /// read it holds the enum's default value.
    /// </summary>
    public static FHLocalization.Language selectedLanguage;

    static Dictionary<string, LocalizeRecord> items = new Dictionary<string, LocalizeRecord>();

    static SimpleLocalizeText()
    {
        AddLocalizeRecord("OK", "OK", "好", "승인", "オーケー", "好");
        AddLocalizeRecord("DOWNLOADING...", "tải về...", "下载...", "다운 로딩중...", "ダウンローディング中...", "下载...");
        AddLocalizeRecord("FB_ui_logo_english", "FB_ui_logo_vn", "FB_ui_logo_cn", "FB_ui_logo_korea", "FB_ui_logo_japan", "FB_ui_rogo_tw");
        AddLocalizeRecord("Loading", "Đang tải", "加载中", "로딩중", "ロード中", "加载中");
        AddLocalizeRecord("Notice", "Notice", "Notice", "Notice", "Notice", "Notice");
        AddLocalizeRecord("Can not connect to Server, Please try againt later", "Can not connect to Server, Please try againt later", "无法连接到服务器，请稍后重试", "서버에 연결할 수 없습니다, 나중에 다시 시도하십시오", "サーバーに接続できません、後でもう一度やり直してください。","无法连接到服务器，请稍后重试");
        AddLocalizeRecord("The latest version is {0}. Please update to play", "The latest version is {0}. Please update to play", "The latest version is {0}. Please update to play", "The latest version is {0}. Please update to play", "The latest version is {0}. Please update to play", "The latest version is {0}. Please update to play");
    }

    /// <summary>
    /// Arguments are positional: English, Vietnamese, Chinese, Korean, Japanese, Taiwanese. The
    /// English text is the key, so adding the same English twice makes Dictionary.Add throw, and
    /// with no arguments the key is null and Add throws as well.
    /// </summary>
    private static void AddLocalizeRecord(params string[] languages)
    {
        LocalizeRecord record = new LocalizeRecord();
        if (languages.Length >= 6)
        {
            record.taiwanese = languages[5];
        }
        if (languages.Length >= 5)
        {
            record.japanese = languages[4];
        }
        if (languages.Length >= 4)
        {
            record.korean = languages[3];
        }
        if (languages.Length >= 3)
        {
            record.chinese = languages[2];
        }
        if (languages.Length >= 2)
        {
            record.vietnamese = languages[1];
        }
        if (languages.Length >= 1)
        {
            record.english = languages[0];
        }
        items.Add(record.english, record);
    }

    /// <summary>
    /// Known text returns the column for the selected language, e.g. Get("Loading") with Vietnamese
    /// selected returns that record's second argument.
    /// </summary>
    public static string Get(string text)
    {
        if (items.ContainsKey(text))
        {

            if (ManualSingletonMono<FHLocalization>.instance != null)
            {
                selectedLanguage = ManualSingletonMono<FHLocalization>.instance.currLang;
            }
            switch (selectedLanguage)
            {


                case FHLocalization.Language.Taiwanese:
                    return items[text].taiwanese;
                case FHLocalization.Language.English:
                    return items[text].english;
                case FHLocalization.Language.Vietnamese:
                    return items[text].vietnamese;
                case FHLocalization.Language.Chinese:
                    return items[text].chinese;
                case FHLocalization.Language.Korean:
                    return items[text].korean;
                case FHLocalization.Language.Japanese:
                    return items[text].japanese;
                // Any language value not listed above falls back to English.
                default:
                    return items[text].english;

            }
        }
        // Text not in the table comes back unchanged, e.g. Get("Play") returns "Play".
        return text;
    }
}
