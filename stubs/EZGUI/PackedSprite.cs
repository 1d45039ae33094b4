// Stand-in for EZ GUI / SpriteManager 2: sprites with frame animations (UVs per frame) and their manager.
using System.Collections.Generic;
using UnityEngine;

public class CSpriteFrame
{
    public Rect uvs;
}

public class TextureAnim
{
    public string name;
    public float framerate = 15f;
    public int loopCycles; // 0 plays once, -1 loops for ever, n repeats n more times
    public CSpriteFrame[] spriteFrames = new CSpriteFrame[0];
}

[RequireComponent(typeof(Renderer))]
public class SpriteRoot : MonoBehaviour
{
    public enum ANCHOR_METHOD { UPPER_LEFT, UPPER_CENTER, UPPER_RIGHT, MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT, TEXTURE_OFFSET }

    public ANCHOR_METHOD anchor = ANCHOR_METHOD.MIDDLE_CENTER;
    public float width, height;
    public Vector3 offset;
    public Rect uvRect = new Rect(0, 0, 1, 1);
    public SpriteManager manager;

    public Rect GetUVs() { return uvRect; }
    /// <summary>
    /// Only stores the rectangle; no mesh is built or changed here, unlike SpriteManager 2, where
    /// sprites draw with these UVs.
    /// </summary>
    public void SetUVs(Rect uv) { uvRect = uv; }
    public void SetOffset(Vector3 o) { offset = o; }

    // Centre of the sprite's quad in local space: its offset moved by half a size away from the anchor.
    public Vector3 GetCenterPoint()
    {
        int i = (int)anchor;
        if (i > 8) return offset;
        return offset + new Vector3((1 - i % 3) * width / 2f, (i / 3 - 1) * height / 2f, 0);
    }
}

public class PackedSprite : SpriteRoot
{
    public TextureAnim[] animations = new TextureAnim[0];
    TextureAnim current;
    int frame, cyclesLeft;
    float timer;

    public void PlayAnim(int index)
    {
        current = animations[index];
        frame = 0;
        timer = 0;
        cyclesLeft = current.loopCycles;
        ShowFrame();
    }

    void ShowFrame()
    {
        if (current.spriteFrames.Length > 0) uvRect = current.spriteFrames[frame].uvs;
    }

    void Update()
    {
        if (current == null || current.framerate <= 0 || current.spriteFrames.Length == 0) return;
        timer += Time.deltaTime;
        while (current != null && timer >= 1f / current.framerate)
        {
            timer -= 1f / current.framerate;
            if (++frame >= current.spriteFrames.Length)
            {
                if (cyclesLeft == 0) { frame--; current = null; return; }
                if (cyclesLeft > 0) cyclesLeft--;
                frame = 0;
            }
            ShowFrame();
        }
    }
}

public class SpriteManager : MonoBehaviour
{
    public List<SpriteRoot> sprites = new List<SpriteRoot>();

    /// <summary>
    /// Only lists the sprite and links it back; SpriteManager 2's manager also merges its sprites
    /// into one shared mesh.
    /// </summary>
    public SpriteRoot AddSprite(SpriteRoot sprite)
    {
        if (!sprites.Contains(sprite)) sprites.Add(sprite);
        sprite.manager = this;
        return sprite;
    }
}
