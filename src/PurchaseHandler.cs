/*
 * Grants VIP by setting "Vip" to 1 when PurchaseManager raises its subscription-purchase event;
 * CollectOffline reads "Vip" to double offline rewards.
 */
using UnityEngine;

public class PurchaseHandler : MonoBehaviour
{
    void Start()
    {
        PurchaseManager.OnPurchaseSubscription += PurchaseManager_OnPurchaseSubscription;
    }

    private void PurchaseManager_OnPurchaseSubscription(UnityEngine.Purchasing.PurchaseEventArgs args)
    {
        if (PlayerPrefs.GetInt("Vip") == 0 || (!PlayerPrefs.HasKey("Vip")))
        {
            PlayerPrefs.SetInt("Vip", 1);
        }
        Debug.Log("SUBSCRIPTION ACTIVATED");
    }

    /// <summary>
    /// Unsubscribing stops the static event from calling into a destroyed handler.
    /// </summary>
    void OnDestroy()
    {
        PurchaseManager.OnPurchaseSubscription -= PurchaseManager_OnPurchaseSubscription;
    }
}
