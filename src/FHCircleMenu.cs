using UnityEngine;

/// <summary>
/// A circle menu open on one menu type at a time; toggling the open type closes it. Opening the
/// gold packs closes those of the other menus.
/// </summary>
public class FHCircleMenu : MonoBehaviour
{
    public GameObject menuRoot;
    private bool showed;
    private FHCircleMenuType currentType = FHCircleMenuType.None;

    void Start()
    {
        SingletonMono<FHCircleMenuManager>.instance.Init();
    }

    public bool IsShowed()
    {
        return showed;
    }

    public FHCircleMenuType GetCurrentMenuType()
    {
        return currentType;
    }

    public FHCircleMenuType GetCurrentRotatingType()
    {
        return FHCircleMenuType.None;
    }

    public void Toggle(FHCircleMenuType type)
    {
        showed = !(showed && currentType == type);
        currentType = type;
        menuRoot.SetActive(showed);
        if (showed && type == FHCircleMenuType.GoldPacks)
            SingletonMono<FHCircleMenuManager>.instance.HideAllGoldPacksMenusExcept(this);
    }
}
