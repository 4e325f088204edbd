/// <summary>
/// Told by SCInAppOverlay how a purchase or restore it started for this owner ended.
/// </summary>
public interface SCInAppOverlayDelegate
{
	void inAppSuccessForIdentifier();

	void inAppSuccessForIdentifierBeforeForcePost();

	void inAppPurchaseSuccessForIdentifier();

	void inAppFailedForIdentifier();

	void inAppRestoreSuccess();

	void inAppRestoreFailed();
}
