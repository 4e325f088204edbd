/*
 * Holds a truck order's client id, XP and coin reward and converts it to and from an ELMap under
 * the keys cid, xp and coins, so getMapR output can be read back by populate.
 */
using UnityEngine;

public class SCOrdersTruckModel : ELObject
{

	private int xps_;
	private int coins_;
	private string clientId_;


	public SCOrdersTruckModel ()
	{
		xps_ = 0;
		coins_ = 0;
		clientId_ = "1";
	}

	public SCOrdersTruckModel (string clientId, int xps, int coins)
	{
		xps_ = xps;
		coins_ = coins;
		clientId_ = clientId;
	}

	/// <summary>
	/// Returns false when cid is missing or empty, leaving xp and coins untouched. Missing xp or
	/// coins fall back to 0 through the -1 not-found default, so a stored -1 also becomes 0.
	/// </summary>
	public bool populate (ELMap aMap)
	{
		clientId_ = aMap.getStringValueForKey("cid", "");
		if ( clientId_.Equals("") )
		{
			return false;
		}
		
		xps_ = aMap.getIntValueForKey("xp", -1);
		if ( xps_ == -1 )
		{
			SC.Log("SCOrderTruck SCOrdersTruckModel::populate() XPS default val");
			xps_ = 0;
		}

		coins_ = aMap.getIntValueForKey("coins", -1);
		if ( coins_ == -1 )
		{
			SC.Log("SCOrderTruck SCOrdersTruckModel::populate() COINS default val");
			coins_ = 0;
		}
		
		SC.Log("SCOrderTruck SCOrdersTruckModel::populate() : coins: " + coins_ + "  xps: " + xps_ );
		return true;
	}

	public int getCoins ()
	{
		return coins_;
	}

	public void setCoins (int coins)
	{
		coins_ = coins;
	}

	public int getXPs ()
	{
		return xps_;
	}

	public void setXPs (int xps)
	{
		xps_ = xps;
	}

	public void setClientId (string cid)
	{
			clientId_ = cid;
	}

	public string getClientId ()
	{
		return clientId_;
	}
	
	public ELMap getMapR ()
	{
		SC.Log("SCOrderTruck SCOrdersTruckModel::getMapR() : coins: "+ coins_ +"  xps: "+ xps_ );

		ELMap retMap = new ELMap ();
		retMap.setKeyValue ("xp", new ELInt (xps_));
		retMap.setKeyValue ("coins", new ELInt (coins_));
		retMap.setKeyValue ("cid", new ELString (clientId_));
		return retMap;
	}
	
}
