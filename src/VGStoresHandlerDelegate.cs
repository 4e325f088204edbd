/// <summary>
/// Told by VGStoresHandler that the store data is ready to be parsed.
/// </summary>
public interface VGStoresHandlerDelegate
{
	void storeHandlerSuccess(VGStoresHandler aHandler);
}
