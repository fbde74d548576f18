using UnityEngine;

/// <summary>
/// Base of the components ZallalinSDK calls back: BuySucceeded when a purchase billed for this
/// component succeeds, FreashData when the ad settings change.
/// </summary>
public class ZallalinComponent : MonoBehaviour
{
    public virtual void BuySucceeded()
    {
    }

    public virtual void FreashData()
    {
    }
}
