/*
 * Bridges game code to the store purchaser through one shared, lazily created wrapper. A buy or
 * restore call stores the caller as the single delegate. It then hands the request to
 * InAppPurchaser, passing the wrapper itself as the callback target. Results come back through the
 * wrapper's delegate-interface methods and its did* methods, which forward them to the stored
 * delegate if one is set. Every registration overwrites the same field, so only the most recent
 * caller receives callbacks.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class ELInAppCWrapper:ELInAppCWrapperDelegate
{

	private ELInAppCWrapperDelegate delegate_;
	public static  ELInAppCWrapper instance_;

	/// <summary>
	/// Created on first use with new and kept in a public static field, so code that assigns
	/// instance_ replaces the shared wrapper.
	/// </summary>
	public static ELInAppCWrapper sharedInstance ()
	{
		if (instance_ == null){
			instance_ = new ELInAppCWrapper ();
		}
		return instance_;
	}

	/// <summary>
	/// Like setDelegate and loadProducts, this only replaces the stored delegate, so a callback
	/// still pending for the previous delegate goes to this one instead.
	/// </summary>
	public	void consumePendingItems(ELInAppCWrapperDelegate aDelegate)
	{
		delegate_ = aDelegate;
	}

	public void 	setDelegate(ELInAppCWrapperDelegate aDelegate)
	{
		delegate_ = aDelegate;
	}
	
	public	void completeFailedTransaction()
	{

	}

	public void configureProducts(ELArray anArray)
	{

	}

	public void loadProducts(ELInAppCWrapperDelegate aDelegate)
	{
		delegate_ = aDelegate;
	}

	public static 	string getAnyPendingTransaction(ELInAppCWrapperDelegate aDelegate)
	{
		return null;
	}

	public void inappStartCalled()
	{

	}

	public void inappEndCalled()
	{

	}

	public void restoreStoreProducts(ELInAppCWrapperDelegate aDelegate)
	{
		delegate_ = aDelegate;
		InAppPurchaser.instance.RestoreProducts(this);
	}


	public void buyProductWithIdentifier(string productIdentifier, ELInAppCWrapperDelegate aDelegate)
	{
		delegate_ = aDelegate;
		InAppPurchaser.instance.BuyProduct(productIdentifier, this);
		Debug.Log("MA::Call the app store here ");
	}


	public void finishProductBuy()
	{

	}

	public void checkAndAwardNextPendingTransaction()
	{

	}

	public void didAddCoins(int coins)
	{

	}
	public void didAddGems(int gems)
	{
         
	}

	public void didLoadProductsSuccessfully()
	{
		// With no delegate set, the event is dropped silently; the same null check guards every
		// forwarding method.
		if(delegate_!= null)
		{
			
			delegate_.productsLoadedSuccessfully();
		}
	}

	public void didRestoreProductFailed()
	{
		if(delegate_!= null)
		{
			
			delegate_.failedToRestoreProduct();
		} 

	}

	public void didRestoreProductSuccessfully(string transaction, bool shouldRemove)
	{
		if(delegate_!= null)
		{
			
			delegate_.productRestoredSuccessfully(transaction, shouldRemove);
		}
	}

	public void didLoadProductsFailed()
	{
		if(delegate_!= null)
		{
			
			delegate_.failedToLoadProducts();
		}
	}

	public void didPurchaseProductSuccessfully(InAppTransactionProduct aTransaction)
	{
		if(delegate_!= null)
		{
			
			delegate_.productPurchasedSuccessfully(aTransaction);
		}

	}

	public void inAppShowProgress()
	{
		if(delegate_!= null) delegate_.inAppShowProgress();
	}

	public void inAppHideProgress()
	{
		if(delegate_!= null) delegate_.inAppHideProgress();
	}

	public void failedToLoadProducts()
	{
		Debug.Log("MA::ELInapp Wrapper::failedTOLoad ");
	}

	public void productsLoadedSuccessfully()
	{
	}

	public void inAppFlowEnded()
	{
         
	}

	public void inAppFlowStarted()
	{
	}

	public void onAddGems(int gems)
	{
	}

	public void onAddCoins(int coins)
	{
	}

	public void setBundleString(string bundleId)
	{
	}

	public void awardCurrency(ELInAppCTransaction transaction)
	{

	}

	public void awardFreeCurrency(ELInAppCTransaction transaction)
	{

	}

	public void failedToRestoreProduct()
	{

	}

	public void failedToConsumeProduct(ELInAppCTransaction transaction)
	{

	}

	public void failedToPurchaseProduct(string transaction)
	{
		Debug.Log("MA::ELInapp Wrapper::failedToPurchaseProduct::");

		if(delegate_!= null)
		{
			Debug.Log("MA::ELInapp Wrapper::failedToPurchaseProduct::deleg not null ");

			delegate_.failedToPurchaseProduct(transaction);
		}
	}

	public void productConsumedSuccessfully(ELInAppCTransaction transaction)
	{

	}

	/// <summary>
	/// Purchase success reaches the delegate in two hops: this interface method calls
	/// didPurchaseProductSuccessfully, which does the null check and forwards the result.
	/// </summary>
	public void productPurchasedSuccessfully(InAppTransactionProduct transaction)
	{
		didPurchaseProductSuccessfully(transaction);
	}

	public void productRestoredSuccessfully(string transaction, bool shouldRemove)
	{
        
	}


}

/// <summary>
/// Wraps a Unity Purchasing Product so that a purchase result can pass through the delegate
/// interface as one object.
/// </summary>
public class InAppTransactionProduct
{
	public Product Product;

	public InAppTransactionProduct(Product product)
	{
		Product = product;
	}
}
