/*
 * Each button that has started registers in a shared static list. Opening one button's panel first
 * plays the reverse scale tween on every open panel, then plays the forward tween on its own.
 * OpenActionFinished turns a panel off once its tween is back at the closed end.
 */
using System.Collections.Generic;
using UnityEngine;

public class BFSingleMissionButton : MonoBehaviour
{
    public GameObject objOpenLevel;
    /// <summary>
    /// Shared by all instances. Entries are added in Start and removed in OnDestroy, so CloseAll
    /// only reaches buttons that have started and are not yet destroyed.
    /// </summary>
    private static List<BFSingleMissionButton> s_BFSingleMissionButtons = new List<BFSingleMissionButton>();
    void Start()
    {
        s_BFSingleMissionButtons.Add(this);
    }

    public void ToggleOpenLevel()
    {
        CloseAll();
        // If this panel was open, CloseAll has already reversed it, so this branch only closes it
        // and skips reopening.
        if (objOpenLevel.activeSelf)
        {
            objOpenLevel.GetComponent<TweenScale>().PlayReverse();
            return;
        }
        objOpenLevel.SetActive(true);
        objOpenLevel.GetComponent<TweenScale>().PlayForward();
    }

    public void OpenActionFinished()
    {
        // A factor of zero means the reverse tween ended at the closed scale. A finished forward
        // tween leaves the panel active.
        if (objOpenLevel.GetComponent<TweenScale>().tweenFactor == 0) objOpenLevel.SetActive(false);
    }

    private static void CloseAll()
    {
        for (int i = 0; i < s_BFSingleMissionButtons.Count; i++)
        {
            BFSingleMissionButton button = s_BFSingleMissionButtons[i];
            if (button.objOpenLevel.activeSelf) button.objOpenLevel.GetComponent<TweenScale>().PlayReverse();
        }
    }

    void OnDestroy()
    {
        s_BFSingleMissionButtons.Remove(this);
    }
}
