using System;

/// <summary>
/// One sale offer for a store product, as cached in SpecialOffers.txt and read back through
/// JsonHelper. FinishedMiliSeconds is the offer's end in milliseconds since the Unix epoch (UTC);
/// priceFactor scales a price and countFactor scales the amount a pack gives.
/// </summary>
[Serializable]
public class SpecialOffer
{
	public string product;
	public long FinishedMiliSeconds;
	public float priceFactor;
	public float countFactor;
}
