/// <summary>
/// The rewarded-ad player, over the platform's ad SDK: Play reports to objName.methodName with
/// "true" once the ad was watched.
/// </summary>
public class AdvertisePlayer
{
    private static readonly AdvertisePlayer Instance = new AdvertisePlayer();

    public static AdvertisePlayer GetInstance()
    {
        return Instance;
    }

    public void Initialize()
    {
        PlatformHelper helper = PlatformHelper.GetPlatformHelper();
        helper.InitAdPlayer();
        helper.RequestAd();
    }

    public bool IsReady()
    {
        return PlatformHelper.GetPlatformHelper().IsAdReady();
    }

    public void Play(string objName, string methodName)
    {
        PlatformHelper.GetPlatformHelper().PlayAd(objName, methodName);
    }
}
