using UnityEngine;

/// <summary>
/// Coin packs "Coin0".."Coin5" bought through the billing SDK. A paid pack also turns the ads off.
/// </summary>
public class PayManager : MonoBehaviour
{
    public static PayManager Instance;

    /// <summary>
    /// Coins in each pack, by index.
    /// </summary>
    public static readonly int[] PackCoins = { 1000, 3000, 6000, 12000, 30000, 60000 };

    public void Init()
    {
        Instance = this;
    }

    public void Pay(int index)
    {
        BillingSDK.Pay("Coin" + index, paid =>
        {
            if (!paid)
                return;
            Player.main.Coin += PackCoins[index];
            Player.main.CancelAd = 1;
        });
    }
}
