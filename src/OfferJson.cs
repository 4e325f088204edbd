/// <summary>
/// Serializable holder whose one field, Offer, carries a DialogBase.
/// </summary>
[System.Serializable]
public class OfferJson
{
    public DialogBase Offer;
}
