public enum BigBannerPosition
{
	Left,
	Right
}

public enum ResourceFlowType
{
	Sink
}

public enum RewardedVideoResult
{
	VIDEO_UNAVAILABLE,
	VIDEO_COMPLETE
}

public enum SubscriptionProduct
{
	SubscriptionOffer,
	SubscriptionMegaOffer
}

/// <summary>
/// Gems are 1 and coins 2, the values SCInAppPopUp.showRewardedVideo compares with.
/// </summary>
public enum VideoRewards
{
	GEMS = 1,
	COINS = 2,
	ITEMS = 3
}

public enum kCustomItemPopUpType
{
	kCustomPopUpTypeNone,
	kCustomPopUpTypeRewardedVideo
}

public enum kGArithmaticOperationType
{
	kGArithmaticAdd,
	kGArithmaticSubtract
}

/// <summary>
/// Currency or premium item type, stored in price and speed-up type columns, as the id of a
/// product's buy buckets and as the in-app items' "type". Gems are 1 and coins 2: SCInAppPopUp
/// takes the in-app category at index type - 1, and store 2 holds the gem packs in category 1 and
/// the coin packs in category 2.
/// </summary>
public enum kGPremiumItemType
{
	kItemNone = 0,
	kItemGem = 1,
	kItemCoin = 2,
	kItemVoucher = 3,
	kItemTrainPoints = 4,
	kItemEventPoints = 5,
	kItemTickets = 6,
	kItemStarterPack = 7
}

/// <summary>
/// Value of an in-app offer's "offer_type"; 0, None, when it is missing.
/// </summary>
public enum kInAppOfferType
{
	kOfferTypeNone = 0,
	kOfferTypeSale = 1,
	kOfferTypeBonus = 2
}

/// <summary>
/// A mega-sale model's "offer_type", 2 when it is missing.
/// </summary>
public enum kSCOfferType
{
	kSCOfferTypeMegaSale = 2
}

public enum kSCSponsorPayRequest
{
}

/// <summary>
/// Transaction state sent by the server as a string; "0" when it is missing.
/// </summary>
public enum kSCTransactionState
{
	kSCTransactionStateNone = 0,
	kSCTransactionStatePending = 1
}

public enum kSCustomItemType
{
}

public enum kcOfferPackStatus
{
	kcOfferPackStatusPurchased
}

/// <summary>
/// A custom offer's "offer_type", 1 when it is missing.
/// </summary>
public enum kcSaleOfferType
{
	kcDoucbleDollar = 1,
	kcDoubleDollarMega = 2
}
