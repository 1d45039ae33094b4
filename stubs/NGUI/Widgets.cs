// Stand-in for the NGUI plug-in: widgets (label, sprites, texture), panel and sprite animation; they keep their state.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100, height = 100;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public abstract class UIBasicSprite : UIWidget
{
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public FillDirection fillDirection = FillDirection.Radial360;
    float mFill = 1f;

    public float fillAmount
    {
        get { return mFill; }
        set { mFill = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UISpriteAnimation : MonoBehaviour
{
    public string namePrefix = "";

    // No atlas frames here: the sprite shows the animation's name prefix.
    void Update()
    {
        UISprite s = GetComponent<UISprite>();
        if (s != null && (s.spriteName == null || !s.spriteName.StartsWith(namePrefix))) s.spriteName = namePrefix;
    }
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public Vector2 clipOffset;
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);

    /// <summary>
    /// Always gives the base clip region's size here, whereas NGUI gives the screen size for a
    /// panel that does not clip.
    /// </summary>
    public Vector2 GetViewSize()
    {
        return new Vector2(baseClipRegion.z, baseClipRegion.w);
    }
}
