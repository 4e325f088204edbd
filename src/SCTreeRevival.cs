using UnityEngine;


/// <summary>
/// Help model for reviving a tree. Its map and populate calls go to the base class.
/// </summary>
public class SCTreeRevival : SCHelpModel
{

	/// <summary>
	/// Hides the base method, so calls through a base-typed reference skip this one.
	/// </summary>
	public new ELMap getMapR()
	{
		return base.getMapR();
	}
	
	public bool populate(ELMap aMap)
	{
		return base.populate(aMap);
	}
	
	private sc_kObjectType getObjectType(){
		return sc_kObjectType.sc_kObjectTypeTreeRevival;
	}
	

	/**
	 * Method to prepare sendgift datamap from a particular HelPModel.
	 */
	private ELMap getSendGiftDataR()
	{
		SCUser scUser = SCGameState.sharedGameState().getUser();
		
		 ELMap resultMap = new ELMap();
		 ELMap arg1 = new ELMap();
		 arg1.setKeyValue(GConstants.kG_KEY_VOUCHER_AMOUNT, new ELInt(1));
		 arg1.setKeyValue(GConstants.kG_KEY_RECEIVER_ID, new ELString(getHelperID()));
		 arg1.setKeyValue(GConstants.kG_KEY_SENDER_ID, new ELString(scUser.getUserId()));
		 arg1.setKeyValue(GConstants.kG_KEY_SENDER_NAME, new ELString(scUser.getUserName()));

		 resultMap.setKeyValue(GConstants.kG_KEY_VOUCHER, arg1);
		
		return resultMap;
	}

	/*
	 * Method to prepare help request datamap from a particular HelPModel.
	 */
	private ELMap getHelpRequestDataR()
	{
		ELMap mapToAdd = new ELMap();

		return mapToAdd;
	}

	/*
	 * Method to prepare cancel request datamap from a particular HelPModel.
	 */
	private ELMap getCancelRequestDataR(){
		ELMap mapToAdd = new ELMap();
		
		return mapToAdd;
	}
	
	/*
	 * Method to prepare neighbournewhelpdata datamap from a particular HelPModel.
	 */
	private ELMap getHelpNeighbourDataR()
	{
		ELMap mapToAdd = new ELMap();
		
		return mapToAdd;
	}
}
