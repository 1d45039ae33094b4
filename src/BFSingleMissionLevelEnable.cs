/*
 * Starts a single-player mission from a level button. Setup stores the level and shows its number
 * on this object's UILabel. OnStartMission checks hearts and then gold before requesting the game
 * scene. The scene index comes from the name of the clicked UI object, not from the stored level.
 */
using UnityEngine;

public class BFSingleMissionLevelEnable : MonoBehaviour
{
    /// <summary>
    /// The level given to Setup. It sets the ticket price and is written to FHSystem.MissionLevel
    /// once the load is requested.
    /// </summary>
    private int level;
    private BFSingleScenePanel manager;
    private UILabel m_Label;

    private void Awake()
    {
        // Cached here because Setup writes to the label, so Setup must run after Awake.
        m_Label = GetComponent<UILabel>();
    }

    private void Start()
    {

    }

    public void Setup(int _level, BFSingleScenePanel _manager)
    {
        manager = _manager;
        level = _level;
        m_Label.text = _level.ToString();
    }

    public void OnStartMission()
    {
        SingletonMono<FHAudioManager>.instance.PlaySound("sound_click");
        // With zero or fewer hearts, nothing loads and a heart purchase prompt appears instead.
        if (SingletonMono<FHPlayerProfile>.instance.heart <= 0)
        {
            SingletonMono<GuiManager>.instance.ShowHeartPurchaseSuggest(ManualSingletonMono<FHLocalization>.instance.GetString(3076));
            return;            
        }
        // The ticket price depends on the level. If gold is below it, the start is refused and the
        // prompt is formatted with that price.
        int ticketPrice = ConfigManager.configMission.GetTicketPrice(level);
        if (SingletonMono<FHPlayerProfile>.instance.gold < ticketPrice)
        {
            SingletonMono<GuiManager>.instance.ShowGoldPurchaseSuggest(ManualSingletonMono<FHLocalization>.instance.GetString(3077, ticketPrice));
            return;
        }

        // Maps the clicked object's name to a zero-based scene index: levelEnable3 sets 2 and
        // levelEnable10 sets 9. Any other name leaves sceneIndex at its previous value.
        string name = UICamera.selectedObject.name;
        if (name == "levelEnable10")
        {
            SingletonMono<FHSystem>.instance.sceneIndex = 9;
        }
        else if (name == "levelEnable9")
        {
            SingletonMono<FHSystem>.instance.sceneIndex = 8;
        }
        else if (name == "levelEnable8")
        {
            SingletonMono<FHSystem>.instance.sceneIndex = 7;
        }
        else if (name == "levelEnable7")
        {
            SingletonMono<FHSystem>.instance.sceneIndex = 6;
        }
        else if (name == "levelEnable6")
        {
            SingletonMono<FHSystem>.instance.sceneIndex = 5;
        }
        else if (name == "levelEnable5")
        {
            SingletonMono<FHSystem>.instance.sceneIndex = 4;
        }
        else if (name == "levelEnable4")
        {
            SingletonMono<FHSystem>.instance.sceneIndex = 3;
        }
        else if (name == "levelEnable3")
        {
            SingletonMono<FHSystem>.instance.sceneIndex = 2;
        }
        else if (name == "levelEnable2")
        {
            SingletonMono<FHSystem>.instance.sceneIndex = 1;
        }
        else if (name == "levelEnable1")
        {
            SingletonMono<FHSystem>.instance.sceneIndex = 0;
        }
        SingletonMono<FHAudioManager>.instance.PlaySound("click_zone");
        SingletonMono<FHSceneManager>.instance.LoadSceneWithLoading("FishHuntSingle");
        SingletonMono<FHSystem>.instance.MissionLevel = level;
        Debug.LogWarning("mission level :" + level);
    }
}
