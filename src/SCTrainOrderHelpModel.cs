/// <summary>
/// A friend's help on a train order, with request, cancel, gift and neighbour payloads built from
/// the help fields.
/// </summary>
public class SCTrainOrderHelpModel : SCHelpModel
{
	public override ELMap getMapR()
	{
		ELMap elmap = new ELMap();
		elmap.setKeyValue("session_num", new ELInt(sessionNum_));
		elmap.setKeyValue("cid", new ELString(clientID_));
		elmap.setKeyValue("helper_id", new ELString(helperID_));
		elmap.setKeyValue("help_status", new ELInt((int)helpStatus_));
		elmap.setKeyValue("helper_facebook_id", new ELString(helperFbId_));
		elmap.setKeyValue("helper_name", new ELString(helperName_));
		return elmap;
	}

	public override bool populate(ELMap aMap)
	{
		return base.populate(aMap);
	}

	public sc_kObjectType getObjectType()
	{
		return sc_kObjectType.sc_kObjectTypeTrainHelpModel;
	}

	/// <summary>
	/// The gift is always one voucher, sent from the current user to the helper.
	/// </summary>
	public override ELMap getSendGiftDataR()
	{
		SCUser user = SCGameState.sharedGameState(true).getUser();
		ELMap elmap = new ELMap();
		ELMap elmap2 = new ELMap();
		elmap2.setKeyValue(GConstants.kG_KEY_VOUCHER_AMOUNT, new ELInt(1));
		elmap2.setKeyValue(GConstants.kG_KEY_RECEIVER_ID, new ELString(this.getHelperID()));
		elmap2.setKeyValue(GConstants.kG_KEY_SENDER_ID, new ELString(user.getUserId()));
		elmap.setKeyValue("voucher", elmap2);
		return elmap;
	}

	public override ELMap getHelpRequestDataR()
	{
		ELMap elmap = new ELMap();
		elmap.setKeyValue("cid", new ELString(this.getClientID()));
		return elmap;
	}

	public override ELMap getCancelRequestDataR()
	{
		// The cancel payload is the full help map plus train_order_cid, which repeats the client
		// id.
		ELMap mapR = this.getMapR();
		mapR.setKeyValue("train_order_cid", new ELString(this.getClientID()));
		return mapR;
	}

	public override ELMap getHelpNeighbourDataR()
	{
		// Requires a neighbour user to be present in the game state.
		string userId = SCGameState.sharedGameState(true).getNeighborUser().getUserId();
		ELMap elmap = new ELMap();
		ELMap mapR = this.getMapR();
		elmap.setKeyValue("helped_uid", new ELString(userId));
		elmap.setKeyValue("train_orders", mapR);
		return elmap;
	}
}
