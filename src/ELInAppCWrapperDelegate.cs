/// <summary>
/// Told by ELInAppCWrapper how loading, buying and restoring store products went, and when to
/// show or hide the progress indicator.
/// </summary>
public interface ELInAppCWrapperDelegate
{
	void productsLoadedSuccessfully();

	void failedToLoadProducts();

	void productPurchasedSuccessfully(InAppTransactionProduct transaction);

	void failedToPurchaseProduct(string transaction);

	void productRestoredSuccessfully(string transaction, bool shouldRemove);

	void failedToRestoreProduct();

	void inAppShowProgress();

	void inAppHideProgress();
}
