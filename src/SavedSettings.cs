/*
 * The instance is loaded lazily from PlayerPrefs on first read. Fields change only in memory until
 * Save runs, except through the areaCode setter and ClearLoginData, which save on their own.
 */
using System;
using UnityEngine;

/// <summary>
/// Settings kept on the device, as JSON under one PlayerPrefs key.
/// </summary>
[Serializable]
public class SavedSettings
{
    const string KEY = "SavedSettings";
    static SavedSettings s_Instance;

    public FHLocalization.Language language;
    public string savedAreaCode = "";
    public LoginType loginType;
    public string loginEmail = "";
    public bool isLinkedFacebook;
    public string noticeIdSeen = "";
    public int dontShowEventDay;
    public int dontShowPackageDay;
    public bool finishOnlineTutorial;
    public bool finishGiftTutorial;

    public static SavedSettings instance
    {
        get
        {
            if (s_Instance == null)
            {
                string json = PlayerPrefs.GetString(KEY, string.Empty);
                // A missing or empty key yields a fresh object with its initialisers, such as
                // empty strings for loginEmail and noticeIdSeen; otherwise JsonUtility fills the
                // fields found in the JSON.
                s_Instance = string.IsNullOrEmpty(json) ? new SavedSettings() : JsonUtility.FromJson<SavedSettings>(json);
            }
            return s_Instance;
        }
    }

    /// <summary>Saved as soon as it is set, since startup sets it without saving.</summary>
    public string areaCode
    {
        get { return savedAreaCode; }
        set { savedAreaCode = value; Save(); }
    }

    public static void Save()
    {
        // Before the instance has been read nothing is loaded, so there is nothing to write.
        if (s_Instance == null) return;
        PlayerPrefs.SetString(KEY, JsonUtility.ToJson(s_Instance));
        // Flushes to disk immediately instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }

    public static void ClearLoginData()
    {
        // Going through instance loads the settings first if needed; language, tutorial flags and
        // the other fields keep their values.
        instance.loginType = LoginType.Normal;
        instance.loginEmail = string.Empty;
        instance.isLinkedFacebook = false;
        Save();
    }
}
