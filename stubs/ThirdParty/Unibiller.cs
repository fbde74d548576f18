// Stand-in for the Unibill billing service, which is not rebuilt: it answers unpaid, so a purchase does nothing.
// Only a test's own call (SetPaidForTest) makes it paid; then a purchase completes the way the SDK expects,
// with OnBuy sent to the object named "ZallalinSDK". The switch resets with the world.
using UnityEngine;

public static class Unibiller
{
    public static void SetPaidForTest(bool paid) { ThirdPartyRunner.Get().billingPaid = paid; }

    public static void initiatePurchase(string purchasableId, string developerPayload)
    {
        if (!ThirdPartyRunner.Get().billingPaid) return;
        GameObject sdk = GameObject.Find("ZallalinSDK");
        if (sdk != null) sdk.SendMessage("OnBuy");
    }
}
