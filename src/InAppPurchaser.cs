using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's link to the platform store. The catalogue is registered with the store once, when
/// the shared instance is first used. BuyProduct reports to the delegate it was given: a purchase
/// the store confirms reaches productPurchasedSuccessfully, any other outcome reaches
/// failedToPurchaseProduct with the product id. Ownership checks read the store's receipts, so a
/// product counts as bought only while the store holds a receipt for it.
/// </summary>
public class InAppPurchaser : IStoreListener
{
	/// <summary>
	/// Sale offers cached from the last session; store items and buy buckets apply them while the
	/// store data loads. Empty until LoadingHandler reads SpecialOffers.txt.
	/// </summary>
	public static List<SpecialOffer> GowOffers = new List<SpecialOffer>();

	// Coin and gem packs (the in-app items of store 2), the starter pack and the custom offers of
	// the server's offer list are used up when bought.
	private static readonly string[] CONSUMABLE_PRODUCTS =
	{
		"farm.gems.pack1",
		"farm.gems.pack2",
		"farm.coins.pack1",
		"farm.coins.pack2",
		"com.example.harvestapp.starter_gems_1",
		"farm.gemoffer1",
		"farm.coinoffer1"
	};

	// Bought once and kept: remove-ads and the multiplier pack, which are restored from receipts.
	private static readonly string[] NON_CONSUMABLE_PRODUCTS =
	{
		"com.bag.farmvillegss.removeads",
		"lbf_multiplier_01"
	};

	// The VIP offers; the store keeps a receipt only while the subscription runs.
	private static readonly string[] SUBSCRIPTION_PRODUCTS =
	{
		"com.bag.farmvillegss.megaoffer1",
		"com.bag.farmvillegss.dailyitems"
	};

	private static InAppPurchaser instance_;

	private IStoreController storeController_;
	private IExtensionProvider storeExtensionProvider_;
	private ELInAppCWrapperDelegate delegate_;
	private string pendingProductId_;

	public static InAppPurchaser instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new InAppPurchaser();
				instance_.initializePurchasing();
			}
			return instance_;
		}
	}

	private void initializePurchasing()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (string productId in CONSUMABLE_PRODUCTS)
		{
			builder.AddProduct(productId, ProductType.Consumable);
		}
		foreach (string productId in NON_CONSUMABLE_PRODUCTS)
		{
			builder.AddProduct(productId, ProductType.NonConsumable);
		}
		foreach (string productId in SUBSCRIPTION_PRODUCTS)
		{
			builder.AddProduct(productId, ProductType.Subscription);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	private bool isInitialized()
	{
		return storeController_ != null && storeExtensionProvider_ != null;
	}

	/// <summary>
	/// Starts a purchase; the result arrives later through ProcessPurchase or OnPurchaseFailed.
	/// An unknown product, or a store that is not ready, fails at once.
	/// </summary>
	public void BuyProduct(string productId, ELInAppCWrapperDelegate aDelegate)
	{
		delegate_ = aDelegate;
		pendingProductId_ = productId;
		Product product = isInitialized() ? storeController_.products.WithID(productId) : null;
		if (product != null && product.availableToPurchase)
		{
			Debug.Log("InAppPurchaser: buying " + productId);
			storeController_.InitiatePurchase(product);
		}
		else
		{
			Debug.Log("InAppPurchaser: " + productId + " can not be bought now");
			purchaseFailed(productId);
		}
	}

	/// <summary>
	/// True while the store holds a receipt for the product.
	/// </summary>
	public bool ifInAppisPurchased(string productId)
	{
		if (!isInitialized())
		{
			return false;
		}
		Product product = storeController_.products.WithID(productId);
		return product != null && product.hasReceipt;
	}

	public bool CheckIfSubscriptionExist()
	{
		foreach (string productId in SUBSCRIPTION_PRODUCTS)
		{
			if (ifInAppisPurchased(productId))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A subscription has run out when the store holds no receipt for any of the VIP offers.
	/// </summary>
	public bool CheckIfSubscriptionExpired()
	{
		return !CheckIfSubscriptionExist();
	}

	/// <summary>
	/// Reports each kept product (remove-ads, multiplier, a running subscription) that the store
	/// holds a receipt for as restored; with none, the restore has failed.
	/// </summary>
	public void RestoreProducts(ELInAppCWrapper wrapper)
	{
		bool restored = false;
		foreach (string[] products in new string[][] { NON_CONSUMABLE_PRODUCTS, SUBSCRIPTION_PRODUCTS })
		{
			foreach (string productId in products)
			{
				if (ifInAppisPurchased(productId))
				{
					restored = true;
					wrapper.didRestoreProductSuccessfully(productId, true);
				}
			}
		}
		if (!restored)
		{
			wrapper.didRestoreProductFailed();
		}
	}

	private void purchaseFailed(string productId)
	{
		ELInAppCWrapperDelegate aDelegate = delegate_;
		delegate_ = null;
		pendingProductId_ = null;
		if (aDelegate != null)
		{
			aDelegate.failedToPurchaseProduct(productId);
		}
	}

	#region IStoreListener

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("InAppPurchaser: store initialized");
		storeController_ = controller;
		storeExtensionProvider_ = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("InAppPurchaser: store initialization failed: " + error);
	}

	/// <summary>
	/// Called for each purchase the store confirms. Only the purchase that BuyProduct started is
	/// handed to its delegate; purchases the store reports on its own (restored at start) are only
	/// recorded by the store's receipts.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		Product product = args.purchasedProduct;
		Debug.Log("InAppPurchaser: purchase confirmed for " + product.definition.id);
		if (delegate_ != null && product.definition.id == pendingProductId_)
		{
			ELInAppCWrapperDelegate aDelegate = delegate_;
			delegate_ = null;
			pendingProductId_ = null;
			aDelegate.productPurchasedSuccessfully(new InAppTransactionProduct(product));
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log("InAppPurchaser: purchase of " + product.definition.id + " failed: " + failureReason);
		purchaseFailed(product.definition.id);
	}

	#endregion
}
