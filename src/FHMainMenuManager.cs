using UnityEngine;

/// <summary>
/// Main-menu effects: a gift or a bought chest flies from a point into the gift box icon, whose
/// badge then counts one more.
/// </summary>
public class FHMainMenuManager : MonoBehaviour
{
    public static FHMainMenuManager Instance;
    public BFBoxItemController boxTarget;
    public GameObject giftPrefab;
    public GameObject chestPrefab;

    void Awake()
    {
        Instance = this;
    }

    public void GetGift(Vector3 from)
    {
        SingletonMono<FHGuiCollectibleManager>.instance.Fly(giftPrefab, from, from, boxTarget, "gift");
    }

    public void GetChest(int chestType, Vector3 from)
    {
        GameObject chest = SingletonMono<FHGuiCollectibleManager>.instance.Fly(chestPrefab, from, from, boxTarget, "chest");
        chest.GetComponent<UISprite>().spriteName = ConfigManager.configChestShop.GetChestShopItemByID(chestType).imagename;
    }
}
