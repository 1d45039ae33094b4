/*
 * Builds the single-player map screen from the saved stage level, which is split into a map and a
 * stage within it. Maps up to the current one are enabled and later ones disabled. Each stage of
 * the reached maps is drawn as cleared, current or locked, and only the current map's stage area
 * stays visible. All lookups use fixed child names under container, built from 1-based indices.
 */
using UnityEngine;

public class BFSingleScenePanel : MonoBehaviour {


    public Transform container;

    /// <summary>
    /// Serves as both the number of maps and the number of stages per map, so GetStageInfo and the
    /// stage numbers in UnlockStage both rely on it.
    /// </summary>
    private const int TotalMap = 10;
    void Start()
    {
        int currentMap, currentStageOfMap;
        GetStageInfo(FHPlayerProfile.instance.stageLevel, out currentMap, out currentStageOfMap);
        UnlockMaps(currentMap);
        UnlockStages(currentMap, currentStageOfMap);
        GetComponent<PageController>().Init();
        // Only a current map beyond 3 asks the page controller to show that map's item.
        if (3 < currentMap) {
            GetComponent<PageController>().ShowItem(currentMap);
        }
        ShowStageMap(currentMap);
    }

    /// <summary>
    /// Hides the levelback stage area of every map except the current one, including unlocked
    /// earlier maps.
    /// </summary>
    private void ShowStageMap(int currentMap) {
        for (int i = 1; i <= TotalMap; i++) {
            Transform currentMapEnable = container.FindChild("Scene" + i).FindChild("Enable").FindChild("levelback");
            if (i != currentMap) {
                currentMapEnable.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Maps 1 to currentMap show Enable and the stage label and hide Disable, and later maps get
    /// the reverse; e.g. currentMap 3 disables Scene4 to Scene10.
    /// </summary>
    private void UnlockMaps(int currentMap)
    {
        bool isDisabled = false;
        for (int i = 1; i <= TotalMap; i++)
        {
            if (i <= currentMap)
            {
                isDisabled = false;
            }
            else
            {
                isDisabled = true;
            }
            string currentMap2Word = "Scene" + i;
            container.FindChild(currentMap2Word).FindChild("Enable").gameObject.SetActive(!isDisabled);
            container.FindChild(currentMap2Word).FindChild("Disable").gameObject.SetActive(isDisabled);
            container.FindChild(currentMap2Word).FindChild("stageLabel").gameObject.SetActive(!isDisabled);
        }
    }


    /// <summary>
    /// Earlier maps get all ten stages cleared. In the current map, stages before currentStageOfMap
    /// are cleared, that stage is current and the rest are locked. Maps after it are left as they
    /// are, since UnlockMaps hides their Enable node.
    /// </summary>
    private void UnlockStages(int currentMap, int currentStageOfMap)
    {
        for (int i = 1; i <= currentMap; i++)
        {
            if (i < currentMap)
            {
                for (int j = 1; j <= TotalMap; j++)
                {
                    UnlockStage(i, j, true, false);
                }
            }
            else
            {
                for (int j = 1; j <= TotalMap; j++)
                {
                    if (j < currentStageOfMap)
                    {
                        UnlockStage(i, j, true, false);
                    }
                    else if (j == currentStageOfMap)
                    {
                        UnlockStage(i, j, true, true);
                    }
                    else
                    {
                        UnlockStage(i, j, false, false);
                    }
                }
            }
        }
    }

    private void UnlockStage(int map, int stage, bool isUnlocked, bool isCurrent)
    {
        string map2words = "Scene" + map;
        string stage2words = "level" + stage;
        string enableS2words = "levelEnable" + map;
        string disableS2words = "levelDisable" + map;
        // Inverse of GetStageInfo: map 3, stage 4 gives (3-1)*10+4 = 24, the number passed to the
        // stage button.
        int stageNo = (map - 1) * TotalMap + stage;

        // Every stage button is set up, locked or not, before its visibility is switched.
        container.FindChild(map2words).FindChild("Enable").FindChild("levelback").FindChild(stage2words).FindChild(enableS2words).GetComponent<BFSingleMissionLevelEnable>().Setup(stageNo, this);

        if (isUnlocked)
        {
            if (!isCurrent)
            {
                container.FindChild(map2words).FindChild("Enable").FindChild("levelback").FindChild(stage2words).FindChild(enableS2words).gameObject.SetActive(true);
                container.FindChild(map2words).FindChild("Enable").FindChild("levelback").FindChild(stage2words).FindChild(disableS2words).gameObject.SetActive(false);
            }
            else
            { // unlocked and current
                Transform currentStage = container.FindChild(map2words).FindChild("Enable").FindChild("levelback").FindChild(stage2words);
                currentStage.FindChild(enableS2words).FindChild("star").gameObject.SetActive(false);
                currentStage.FindChild("hover").gameObject.SetActive(true);
                var tweenColor = currentStage.GetComponent<TweenColor>();
                // The colour tween is created only if none exists, so repeated runs do not stack
                // it; it ping-pongs over 0.75 s toward the button's hover colour.
                if (tweenColor == null) {
                    UIButton btnStage = currentStage.FindChild(enableS2words).GetComponent<UIButton>();
                    tweenColor = TweenColor.Begin(currentStage.gameObject, 0.75f, btnStage.hover);
                    tweenColor.style = UITweener.Style.PingPong;
                }
                container.FindChild(map2words).FindChild("Enable").FindChild("levelback").FindChild(stage2words).FindChild(disableS2words).gameObject.SetActive(false);
            }
        }
        else
        {
            container.FindChild(map2words).FindChild("Enable").FindChild("levelback").FindChild(stage2words).FindChild(enableS2words).gameObject.SetActive(false);
            container.FindChild(map2words).FindChild("Enable").FindChild("levelback").FindChild(stage2words).FindChild(disableS2words).gameObject.SetActive(true);
        }
    }

    private void GetStageInfo(int currentStage, out int currentMap, out int currentStageOfMap)
    {
        // 1-based split: level 23 gives map 22/10+1 = 3 and stage 23-20 = 3, while level 20 gives
        // map 2, stage 10, not map 3, stage 0.
        currentMap = (currentStage - 1) / TotalMap + 1;
        currentStageOfMap = currentStage - (currentMap - 1) * TotalMap;
    }
}
