/// <summary>
/// Told by SCCustomItemPopUp that the player pressed the buy button of the offer.
/// </summary>
public interface SCCustomOfferDelegate
{
	void btnBuyOfferPressed();
}
