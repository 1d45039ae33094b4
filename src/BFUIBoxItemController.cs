using UnityEngine;

/// <summary>
/// A gift row of the gift box. A gold gift is taken through the Big/Small mini-game, which pays it
/// out (at once if the player stops); taking a gift ends the gift tutorial.
/// </summary>
public class BFUIBoxItemController : MonoBehaviour
{
    public GameObject getButton;
    public GameObject tutorialObject;
    public UILabel valueLabel;
    private BFUIBox box;
    private BoxItemInfo item;

    public void Setup(BFUIBox box, BoxItemInfo item)
    {
        this.box = box;
        this.item = item;
        valueLabel.text = item.value.ToString();
        ActiveTutorial(false);
    }

    public void ActiveTutorial(bool active)
    {
        tutorialObject.SetActive(active);
    }

    public void OnGetClick()
    {
        if (item.type != BoxType.Gold)
        {
            return;
        }
        SavedSettings.instance.finishGiftTutorial = true;
        SavedSettings.Save();
        box.arrowController.gameObject.SetActive(false);
        GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiBFMiniGame, item.id + "$$" + item.value);
        box.RemoveBoxItem(this);
    }
}
