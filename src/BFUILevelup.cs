/*
 * Shows the level-up dialog: writes the new level, plays the level-up sound and hides itself after
 * three seconds.
 */
using UnityEngine;

public class BFUILevelup : UIBaseDialogHandler {
    public UILabel level;
    public UILabel coin;
    public UISprite[] sprEffect;

    private bool bFirst;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    public override void OnBeginShow(object parameter){
    	bFirst = true;
    	// The parameter must be a boxed int, or the cast throws.
    	int nLevel = (int)parameter;
    	level.text = nLevel.ToString();
        SingletonMono<FHAudioManager>.instance.PlaySound("sound_levelup");

    	GuiManager.HidePanelAfterTime(SingletonMono<GuiManager>.instance.guiBFLevelUp, 3f);
    }
}
