/*
 * Letterboxes or pillarboxes every camera not named in excludeCameras so the visible area keeps a
 * target aspect ratio. With refreshOnScreenChange set, Start takes the screen's aspect at startup
 * as the target and records the screen size. Update then calls RefreshAspect whenever the width or
 * height differs from the last recorded size.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalteVo;


/// <summary>
/// Use for aspect ration engine.
/// Thisobject must be auto active.
/// </summary>
public class AspectRatioSystem : SingletonBehaviour<AspectRatioSystem>
{
    public List<string> excludeCameras;
    public bool refreshOnScreenChange;


    float m_TargetAspectRatio = 0;
    int m_OldScreenWidth = 0;
    int m_OldScreenHeight = 0;


    void Start()
    {
        //Using for test in Editor or support Resizable Windows
        if (refreshOnScreenChange)
        {
            m_TargetAspectRatio = (float)Screen.width / (float)Screen.height;
            m_OldScreenWidth = Screen.width;
            m_OldScreenHeight = Screen.height;
        }
    }

    void Update()
    {
        if (refreshOnScreenChange)
        {
            if (m_OldScreenWidth != Screen.width || m_OldScreenHeight != Screen.height)
            {
                RefreshAspect();
            }
        }
    }

    public void RefreshAspect()
    {
        Rect rect;
        float currentAspect = (float)Screen.width / (float)Screen.height;

        if (currentAspect > m_TargetAspectRatio)
        {
            // The screen is wider than the target, so side bars are needed: a 16:9 target (about
            // 1.778) on a 2.0 screen gives an offset of about 0.111, so the rect starts at x 0.056
            // and is 0.889 wide.
            float camoffset = 1.0f - (m_TargetAspectRatio / currentAspect);

            rect = new Rect((camoffset / 2.0f), 0, 1.0f - camoffset, 1);
        }
        else
        {
            // The screen is narrower or equal, so the height shrinks and the rect is centred
            // vertically. An equal aspect gives an offset of 0 and a full rect.
            float camoffset = 1.0f - (currentAspect / m_TargetAspectRatio);

            rect = new Rect(0, camoffset / 2.0f, 1, 1.0f - camoffset);
        }

        for (int i = 0; i < Camera.allCameras.Length; i++)
        {
            Camera camera = Camera.allCameras[i];

            if (excludeCameras.Contains(camera.name))
            {
                continue;
            }

            camera.rect = rect;
        }

        // Storing the size makes Update skip RefreshAspect until the screen changes again.
        m_OldScreenWidth = Screen.width;
        m_OldScreenHeight = Screen.height;
    }

}
