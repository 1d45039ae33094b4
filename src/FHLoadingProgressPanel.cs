/*
 * Holds the loading screen's widgets; RandomTip picks a tips-config row at random and shows its
 * localised text.
 */
using UnityEngine;

/// <summary>The loading screen's text, percent, bar and tip.</summary>
public class FHLoadingProgressPanel : MonoBehaviour
{
    public UILabel loading;
    public UILabel percent;
    public UISlider progress;
    public UILabel tip;

    public void RandomTip()
    {
        var tips = ConfigManager.configTips.rows;
        tip.text = ManualSingletonMono<FHLocalization>.instance.GetString(tips[Random.Range(0, tips.Count)].id);
    }
}
