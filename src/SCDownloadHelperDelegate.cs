/// <summary>
/// Told whether a file asked for, such as a saved game to recover, was downloaded.
/// </summary>
public interface SCDownloadHelperDelegate
{
	void fileDownloadSuccess();

	void fileDownloadFail();
}
