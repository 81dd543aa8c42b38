/*
 * Sets up in-app purchases for five consumable jewel packs and grants them when the store reports
 * a purchase. InitializePurchasing registers the products and starts the store's asynchronous
 * setup, and OnInitialized stores the controller and extension provider that BuyProductID and
 * RestorePurchase need. ProcessPurchase confirms each purchase at once and starts
 * InAppPurchaseCheck. That coroutine maps the product ID to a pack index for UIManager. The
 * purchase flag is shared between BuyProductID, ProcessPurchase and that coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class InAppPurchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so a controller obtained once stays available even after a duplicate instance is
    /// destroyed.
    /// </summary>
    private static IStoreController storeController;
    private static IExtensionProvider extensionProvider;
    public bool purchase = false;

    public static InAppPurchaser instance;

    /// <summary>
    /// Each ID is registered under the same name for both the Apple App Store and Google Play.
    /// </summary>
    public const string productId1 = "jewelpack01";
    public const string productId2 = "jewelpack02";
    public const string productId3 = "jewelpack03";
    public const string productId4 = "jewelpack04";
    public const string productId5 = "jewelpack05";

    /// <summary>
    /// Keeps one instance alive across scenes; InitializePurchasing runs from Start.
    /// </summary>
    void Awake()
    {
        if (instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        InitializePurchasing();
    }

    /// <summary>
    /// Both references are set together in OnInitialized, so either being null means setup has not
    /// finished.
    /// </summary>
    private bool IsInitialized()
    {
        return storeController != null && extensionProvider != null;
    }

    public void InitializePurchasing()
    {
        // Returns early so a repeat call does not start a second initialization after setup has
        // succeeded.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(productId1, ProductType.Consumable,
            new IDs() {
                { productId1, AppleAppStore.Name },
                { productId1, GooglePlay.Name },
            }
        );

        builder.AddProduct(productId2, ProductType.Consumable,
            new IDs() {
                { productId2, AppleAppStore.Name },
                { productId2, GooglePlay.Name },
            }
        );

        builder.AddProduct(productId3, ProductType.Consumable,
            new IDs() {
                { productId3, AppleAppStore.Name },
                { productId3, GooglePlay.Name },
            }
        );

        builder.AddProduct(productId4, ProductType.Consumable,
            new IDs() {
                { productId4, AppleAppStore.Name },
                { productId4, GooglePlay.Name }
            }
        );

        builder.AddProduct(productId5, ProductType.Consumable,
            new IDs() {
                { productId5, AppleAppStore.Name },
                { productId5, GooglePlay.Name }
            }
        );
        // Initialization completes later through OnInitialized or OnInitializeFailed, not within
        // this call.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Clears the purchase flag, then starts a purchase only if the store is ready and the product
    /// is available. When the store is not ready, it starts initialization and this call does
    /// nothing more, so the caller has to try again.
    /// </summary>
    public void BuyProductID(string productId)
    {
        purchase = false;
        try
        {
            if (IsInitialized())
            {
                Product product = storeController.products.WithID(productId);
 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    storeController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                InitializePurchasing();
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void RestorePurchase()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // Restoring is attempted only on iPhone and macOS players, through the Apple extension;
        // every other platform just logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
 
            var apple = extensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController sc, IExtensionProvider ep)
    {
        Debug.Log("OnInitialized : PASS");
        storeController = sc;
        extensionProvider = ep;
    }

    public void OnInitializeFailed(InitializationFailureReason reason)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + reason);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Set before the coroutine starts so its loop runs at least once.
        purchase = true;
        StartCoroutine(InAppPurchaseCheck(args));
        // Returns Complete at once, so the store treats the purchase as finished and the reward
        // depends on InAppPurchaseCheck.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// A failed purchase grants nothing; purchase keeps the value BuyProductID set.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
    }

    /// <summary>
    /// Maps the product ID to a pack index, for example jewelpack03 to 2, and calls
    /// OnJewelPackagePurchaseSuccess once. After that, purchase is false and the loop ends. An ID
    /// matching none of the five leaves purchase true, so the loop repeats every 0.1 s until
    /// BuyProductID clears the flag.
    /// </summary>
    IEnumerator InAppPurchaseCheck(PurchaseEventArgs args)
    {

        while (purchase)
        {
            Debug.Log(purchase);
            if (String.Equals(args.purchasedProduct.definition.id, productId1, StringComparison.Ordinal))
            {
                UIManager.instance.OnJewelPackagePurchaseSuccess(0);
                purchase = false;
            }
            else if (String.Equals(args.purchasedProduct.definition.id, productId2, StringComparison.Ordinal))
            {
                UIManager.instance.OnJewelPackagePurchaseSuccess(1);
                purchase = false;
            }
            else if (String.Equals(args.purchasedProduct.definition.id, productId3, StringComparison.Ordinal))
            {
                UIManager.instance.OnJewelPackagePurchaseSuccess(2);
                purchase = false;
            }
            else if (String.Equals(args.purchasedProduct.definition.id, productId4, StringComparison.Ordinal))
            {
                UIManager.instance.OnJewelPackagePurchaseSuccess(3);
                purchase = false;
            }
            else if (String.Equals(args.purchasedProduct.definition.id, productId5, StringComparison.Ordinal))
            {
                UIManager.instance.OnJewelPackagePurchaseSuccess(4);
                purchase = false;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
