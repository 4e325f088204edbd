/// <summary>
/// Builds the server payloads for train-order help on top of the base help model. The gift payload
/// is a "voucher" map with amount 1, the helper as receiver and the current user from the shared
/// game state as sender. A help request carries only "cid". The cancel and neighbour payloads start
/// from getMapR. Cancel adds "train_order_cid", and the neighbour payload nests the map under
/// "train_orders" next to the visited neighbour's id as "helped_uid".
/// </summary>
public class SCTrainOrderHelpModel : SCHelpModel
{
	public override bool populate(ELMap aMap)
	{
		return base.populate(aMap);
	}

	public sc_kObjectType getObjectType()
	{
		return sc_kObjectType.sc_kObjectTypeTrainHelpModel;
	}

	public override ELMap getSendGiftDataR()
	{
		SCUser user = SCGameState.sharedGameState(true).getUser();
		ELMap giftData = new ELMap();
		ELMap voucherData = new ELMap();
		voucherData.setKeyValue(GConstants.kG_KEY_VOUCHER_AMOUNT, new ELInt(1));
		voucherData.setKeyValue(GConstants.kG_KEY_RECEIVER_ID, new ELString(this.getHelperID()));
		voucherData.setKeyValue(GConstants.kG_KEY_SENDER_ID, new ELString(user.getUserId()));
		giftData.setKeyValue("voucher", voucherData);
		return giftData;
	}

	public override ELMap getHelpRequestDataR()
	{
		ELMap requestData = new ELMap();
		requestData.setKeyValue("cid", new ELString(this.getClientID()));
		return requestData;
	}

	public override ELMap getCancelRequestDataR()
	{
		ELMap cancelData = this.getMapR();
		cancelData.setKeyValue("train_order_cid", new ELString(this.getClientID()));
		return cancelData;
	}

	public override ELMap getHelpNeighbourDataR()
	{
		string userId = SCGameState.sharedGameState(true).getNeighborUser().getUserId();
		ELMap neighbourData = new ELMap();
		ELMap helpMap = this.getMapR();
		neighbourData.setKeyValue("helped_uid", new ELString(userId));
		neighbourData.setKeyValue("train_orders", helpMap);
		return neighbourData;
	}
}
