using BFPurchase;
using ZalteVo;

/// <summary>
/// Game-wide state kept across scenes: the chosen stage, the play area bounds, flags passed
/// between scenes and the store payment controller.
/// </summary>
public class FHSystem : SingletonMono<FHSystem>
{
    public int sceneIndex;
    public int MissionLevel;
    public float boundLeft = -10f;
    public float boundRight = 10f;
    public float boundTop = 6f;
    public float boundBottom = -6f;
    public double tempOffsetTime;
    public bool isShowGift;
    public bool isShowRanking;
    public PaymentController paymentController = new PaymentController();

    protected override bool keepAcrossScenes
    {
        get { return true; }
    }

    public string BuildVersion
    {
        get { return ZalteVoSettings.instance.gameVersion; }
    }
}
