using UnityEngine;

/// <summary>
/// A circle menu open on one menu type at a time; toggling the open type closes it.
/// </summary>
public class FHCircleMenu : MonoBehaviour
{
    public GameObject menuRoot;
    private bool showed;
    private FHCircleMenuType currentType = FHCircleMenuType.None;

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
    }
}
