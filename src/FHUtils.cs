using UnityEngine;

public static class FHUtils
{
    /// <summary>Seconds to wait for an online match before giving up.</summary>
    public const int MATCHING_TIME_OUT = 30;

    public static void CloseGame()
    {
        Application.Quit();
    }

    /// <summary>The language part of the event and guide page links.</summary>
    public static string GetlanguagesLink(FHLocalization.Language language)
    {
        switch (language)
        {
            case FHLocalization.Language.Vietnamese: return "vi";
            case FHLocalization.Language.Chinese: return "zh";
            case FHLocalization.Language.Korean: return "ko";
            case FHLocalization.Language.Japanese: return "ja";
            case FHLocalization.Language.Taiwanese: return "tw";
            default: return "en";
        }
    }

    /// <summary>Shows a sprite's texture on an NGUI texture.</summary>
    public static void ImportSpriteToTexture(PackedSprite sprite, UITexture texture)
    {
        texture.mainTexture = sprite.GetComponent<Renderer>().material.mainTexture;
    }

    /// <summary>Scrolls the view so its panel sits at the given local position.</summary>
    public static void MoveToPos(UIScrollView scrollView, Vector3 position)
    {
        scrollView.MoveRelative(position - scrollView.transform.localPosition);
    }
}
