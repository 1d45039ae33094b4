using UnityEngine;

/// <summary>
/// The gift-box badge: the number of gifts waiting in the box, asked from the server on start and
/// by LoadGiftTotal, plus one for each gift that flies into the box.
/// </summary>
public class BFUIBoxTotal : MonoBehaviour
{
    public GameObject withGiftObject;
    public GameObject withoutGiftObject;
    public UILabel countLabel;
    private static int total;

    void Start()
    {
        LoadGiftTotal();
    }

    void Update()
    {
        withGiftObject.SetActive(total > 0);
        withoutGiftObject.SetActive(total <= 0);
        countLabel.text = total.ToString();
    }

    public static void LoadGiftTotal()
    {
        FHHttpClient.BoxItem.RequestGetTotalGift(response =>
        {
            if (response.resultCode == FHHttpClient.OK)
            {
                total = response.total;
            }
        });
    }

    public static void AddGift()
    {
        total++;
    }
}
