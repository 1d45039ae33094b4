using UnityEngine;

/// <summary>
/// Shows the localized text of StringID on the UILabel beside it.
/// </summary>
public class FHUILabelStringID : MonoBehaviour
{
    [SerializeField]
    private int stringID;

    public int StringID
    {
        get { return stringID; }
        set
        {
            stringID = value;
            GetComponent<UILabel>().text = ManualSingletonMono<FHLocalization>.instance.GetString(value);
        }
    }

    void Start()
    {
        if (stringID != 0)
        {
            StringID = stringID;
        }
    }
}
