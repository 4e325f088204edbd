/// <summary>
/// Told by SCItemSaleLayer that the player confirmed the sale.
/// </summary>
public interface SCItemSaleDelegate
{
	void onSellButtonPressed();
}
