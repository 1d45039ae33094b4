/// <summary>
/// Gold slider that plays a gold sound when counting starts and shows only the count.
/// </summary>
public class GoldSliderController : SliderController
{
    protected override void doStartUpdate()
    {
        base.doStartUpdate();
        SingletonMono<FHAudioManager>.instance.PlaySound("get_gold");
    }

    protected override void doUpdateInfo()
    {
        countLabel.text = ((int) count).ToString();
    }
}
