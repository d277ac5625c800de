/*
 * Sets up Unity IAP with a single non-consumable no-ads product, starts purchases of it, and
 * records a completed purchase in PlayerPrefs and on SavedGameData. Start makes the first instance
 * the shared instance and begins initialization if no store controller exists yet. The store
 * answers through OnInitialized, which stores the controller and extension provider in static
 * fields that IsInitialized checks. Buying and restoring do nothing but log until both fields are
 * set. ProcessPurchase is the store's callback for each completed purchase.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class AndroidIAP : MonoBehaviour, IStoreListener
{
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string PRODUCT_NO_ADS = "noads";
    public static AndroidIAP instance;
    

    /// <summary>
    /// Static, so they outlive this component and are shared by every instance. They are set only
    /// in OnInitialized, and both must be non-null before purchases or restores proceed.
    /// </summary>
    static IStoreController m_StoreController;
    static IExtensionProvider m_StoreExtensionProvider;


    private static Action<bool> pf;



    void Start()
    {
        // Only the first instance to start becomes the shared instance; later ones still run but
        // cannot be reached through it.
        if (instance == null)
        {
            instance = this;
        }


        // The static controller survives across instances, so a later instance skips
        // initialization when an earlier one already finished it.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(PRODUCT_NO_ADS, ProductType.NonConsumable);

        // Asynchronous: the result comes back later through OnInitialized or OnInitializeFailed on
        // this object, and calls to buy before then fail with a log.
        UnityPurchasing.Initialize(this, builder);

    }

    private bool IsInitialized()
    {
        print("START IAP!!!");
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyNoAds()
    {
        BuyProductID(PRODUCT_NO_ADS);
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // Looks up the id registered with the builder; an unregistered id gives null and falls
            // through to the failure log.
            Product product = m_StoreController.products.WithID(productId);
           

            if (product != null && product.availableToPurchase)
            {
                print(productId);
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The outcome arrives later through ProcessPurchase or OnPurchaseFailed, not from
                // this call.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is supported only on iPhone and macOS players, through the IAppleExtensions
        // extension; every other platform just logs a failure.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // An ordinal comparison, so only the exact no-ads id matches.
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_NO_ADS, StringComparison.Ordinal))
        {
            // With no SavedGameData instance, nothing is recorded, but Complete is still returned
            // below.
            if (SavedGameData.instance != null)
            {
                PlayerPrefs.SetInt("AdRemovePurchased", 1);
                // Reads the stored value back, so the in-memory flag holds the same value as
                // PlayerPrefs, which is 1.
                SavedGameData.instance.AdRemovePurchased = PlayerPrefs.GetInt("AdRemovePurchased");
            }
        }


        // Complete tells the store this purchase is handled, for any product id.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
