using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// This is a lazy singleton and the Unity IAP listener. The store references are static, so they
/// stay set for the life of the process.
/// </summary>
public class IAP_Manager : IStoreListener
{
    public static string kProductIDConsumable_Infinity = "babycare_penguin_coin_infinite";

    static IStoreController m_StoreController;
    static IExtensionProvider m_StoreExtensionProvider;

    static IAP_Manager me;
    protected int nAddCoin;

    //---------------------------------------------------------------
    private IAP_Manager()
    {
        // Initialization is asynchronous. Until OnInitialized runs, IsInitialized is false and
        // BuyProductID only logs.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    void Start()
    {

    }

    void OnMouseUp()
    {
      
    }

    //-----------------------------------------------------------------------------------
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // The product is registered as Consumable, so it can be bought again and again.
        builder.AddProduct(kProductIDConsumable_Infinity, ProductType.Consumable);
      
        UnityPurchasing.Initialize(this, builder);
    }

    bool IsInitialized()
    {
        // Both references are set together in OnInitialized. Checking both avoids a half-set
        // state.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    //-----------------------------------------------------------------------------------
    public void BuyCoin(int _nAddCoin)
    {
        // The amount is kept here because ProcessPurchase arrives later and reads it. Only one
        // amount is held, so a second BuyCoin before then replaces it.
        nAddCoin = _nAddCoin;
        BuyProductID(kProductIDConsumable_Infinity);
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
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);

            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    //  
    // --- IStoreListener
    //


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// After a failed init nothing calls InitializePurchasing again in this class. The constructor
    /// runs once for the singleton.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_Infinity, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // This amount reaches ProcessPayment through nCoinin. An amount of 9999 or more turns
            // on infinity mode there.
            G_Signal_Lotto.Instance.nCoinin = nAddCoin;
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating that this product has completely been received.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
    //---------------------------------------------------------------
    public static IAP_Manager Instance
    {
        get
        {
            if (me == null)
            {
                me = new IAP_Manager();
            }
            return me;
        }
    }
}
