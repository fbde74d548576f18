// Stand-in for the ads service, which is not rebuilt: shows nothing, counts the interstitials asked for
// (one handler per world).
public class AdsHandler
{
    public static AdsHandler Instance { get { return ThirdPartyRunner.Get().ads; } }

    public int LoadAdCount;

    public void LoadAd() { LoadAdCount++; }
}
