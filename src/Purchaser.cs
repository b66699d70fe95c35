using System;
using UnityEngine;

using UnityEngine.Purchasing;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// These are static so the store connection outlives any single Purchaser instance. Start
    /// checks them before initialising again.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // General product identifiers for the consumable, non-consumable, and subscription products.
    // Use these handles in the code to reference which product to purchase.
    public static string kProductIDConsumable   = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    /// <summary>
    /// Result codes polled by Store. A request stays PENDING until a store callback or a local
    /// check in BuyProductID sets PASS or FAIL.
    /// </summary>
    public const int PENDING = 0;
    public const int PASS = 1;
    public const int FAIL = 2;

    private int lastRequestResult = PENDING;
    private string lastRequestResultMsg = String.Empty;


	void Start () {
		
		if (m_StoreController == null)
        {
            InitializePurchasing();
        }
	}
	
	
	public void InitializePurchasing() 
    {
        // Both references are set together in OnInitialized, so both must be present before
        // purchases are attempted.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Every shop entry is registered as a consumable under its store product ID, which is the
        // value in shopableItems.
        foreach(var shopItem in Constant.shopableItems){
            builder.AddProduct(shopItem.Value, ProductType.Consumable);
        }
        
        // Initialisation is asynchronous and ends in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }
    

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable(int itemID){
        // Resetting to PENDING before the request makes the poller wait for this purchase rather
        // than read the previous outcome. The message is not reset and keeps older text until a
        // failure overwrites it.
        lastRequestResult = PENDING;

        BuyProductID(Constant.shopableItems[itemID]);
    }
    

    public int GetResultCode()
    {
        return lastRequestResult;
    }

    public string GetResultMsg()
    {
        return lastRequestResultMsg;
    }

    public void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
    }

    public void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDSubscription);
    }


    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
				// asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // FAIL is set synchronously here, so the poller stops without any store callback
                // arriving.
                lastRequestResult = FAIL;
                lastRequestResultMsg = "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase";
            }
        }
        // Otherwise ...
        else
        {
            // ... record the fact Purchasing has not succeeded initializing yet.
            lastRequestResult = FAIL;
            lastRequestResultMsg = "BuyProductID FAIL. Not initialized.";
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... stop restoring.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    // --- IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Only logs the failure. Later purchase requests will fail with "Not initialized" because the
    /// references stay null.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
    {
        // Any processed purchase sets PASS, including ones delivered by RestorePurchases, and no
        // product ID is checked.
        lastRequestResult = PASS;

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // FAIL ends the polling loop in Store._Purchase without granting coins.
        lastRequestResult = FAIL;
        lastRequestResultMsg = string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason);
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
    }
}
