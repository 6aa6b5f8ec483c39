/*
 * Awake builds the product list from subscriptionID, so that field must be set before the object
 * wakes. The store answers through the IStoreListener callbacks below. BuySubscription does
 * nothing until OnInitialized has stored the controller, so a call made before that is dropped.
 * Failures of initialization or purchase are only logged.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sets up the store with the VIP subscription and raises OnPurchaseSubscription when the store
/// reports it bought.
/// </summary>
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    public string subscriptionID;

    IStoreController storeController;

    public static event Action<PurchaseEventArgs> OnPurchaseSubscription;

    void Awake()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(subscriptionID, ProductType.Subscription);
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuySubscription()
    {
        if (storeController != null)
        {
            storeController.InitiatePurchase(subscriptionID);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Purchasing not initialized: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Another product id is ignored, and with no subscriber the purchase is still returned as
        // Complete, so the store treats it as finished and the grant is lost.
        if (args.purchasedProduct.definition.id == subscriptionID && OnPurchaseSubscription != null)
        {
            OnPurchaseSubscription(args);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase failed: " + product.definition.id + ", " + reason);
    }
}
