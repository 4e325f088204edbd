/*
 * Holds an in-app result's coins, gems, message and purchase flag, set together by populate; every
 * method is private to this class.
 */
using UnityEngine;
	
public class InappTransactionModel : ELObject 
{
	protected int coins_;
	protected int gems_;
	protected string msg_;
	protected bool isPurchased_;


	void populate(int coins, int gems, string msg, bool isPurchased)
	{
		coins_ = coins;
		gems_ = gems;
		msg_ = msg;
		isPurchased_ = isPurchased;
	}

	int getCoins()
	{
		return coins_;
	}

	int getGems()
	{
		return gems_;
	}

	string getMessage()
	{
		return msg_;
	}

	bool getIsPurchased()
	{
		return isPurchased_;
	}
}
