/*
 * Gun-card progress slider that animates over two seconds and plays a card sound when counting
 * starts. Once the count reaches the total it switches to a full look with the upgrade icon, the
 * label and a looping light. SetMax forces that full look with a MAX label.
 */
using DG.Tweening;

public class GunSliderController : SliderController
{
    private const string normalForgroundSprite = "FB_ui_weapon_bar_02";
    private const string fullForgroundSprite = "FB_ui_weapon_bar_03";
    public UISprite foreground;
    public UISprite upgradeIcon;
    public UILabel upgradeLabel;
    public UISprite lightIcon;

    private TweenPosition tweenPos;
    protected override float getTimeUpdate()
    {
        return 2f;
    }

    protected override void doStartUpdate()
    {
        base.doStartUpdate();
        SingletonMono<FHAudioManager>.instance.PlaySound("chest_get_card");
    }

    protected override void doUpdateInfo()
    {
        base.doUpdateInfo();
        bool isFull = count >= total;
        foreground.spriteName = isFull ? fullForgroundSprite : normalForgroundSprite;
        if (upgradeIcon != null)
        {
            upgradeIcon.gameObject.SetActive(isFull);
        }
        if (upgradeLabel != null)
        {
            upgradeLabel.gameObject.SetActive(isFull);
        }
        playUpgradeLightIcon(isFull);
    }

    private void playUpgradeLightIcon(bool canUpgrade)
    {
        if (lightIcon != null)
        {
            lightIcon.gameObject.SetActive(canUpgrade);
            // The light tween is built once, sliding the icon to x 100 over one second in a loop;
            // later calls only toggle the icon.
            if (tweenPos == null)
            {
                tweenPos = TweenPosition.Begin(lightIcon.gameObject, 1f, new UnityEngine.Vector3(100f, 0 ,0));
                tweenPos.style = UITweener.Style.Loop;
                tweenPos.Play();
            }
        }
    }

    public void SetMax()
    {
        countLabel.text = "MAX";
        foreground.spriteName = fullForgroundSprite;
        // The slider is filled directly, without the counting animation.
        slider.value = 1;
        playUpgradeLightIcon(true);
    }
}
