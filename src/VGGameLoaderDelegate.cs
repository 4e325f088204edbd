/// <summary>
/// Told by VGGameLoader how loading goes, and asked by it to fill each store from its database.
/// </summary>
public interface VGGameLoaderDelegate
{
	void gameLoaderSuccess(VGGameLoader aLoaderObj);

	void gameLoaderFailed(VGGameLoader aLoaderObj, string aFailMessage, int statusCode);

	void gameLoaderProgress(VGGameLoader aLoaderObj, kVGGameLoaderState aLoaderState);

	kELSqliteDbstatusCode startStorePopulateForStore(int aStoreId);
}
