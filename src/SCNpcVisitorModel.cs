/*
 * Holds one NPC visitor's order: item id, quantity, coin reward, order status and arrival time.
 * The values are read from an ELMap after the walk model's own fields and written back under the
 * same keys. getVisitorStatus does not read a stored field; it compares the loader's server time
 * with the arrival time. getAsJSON builds a separate short JSON text from three of the fields.
 */
using UnityEngine;

public class SCNpcVisitorModel : SCWalkModel
{
	private int quantity_;
	private string itemId_;
	private int coinRewarded_;
	private sc_kNPCVisitorsStatus status_;
	private sc_kNPCVisitorsOrderType orderStatus_;
	/// <summary>
	/// Server-time value that getVisitorStatus compares against; populate stores -1 when
	/// "arrival_time" is missing.
	/// </summary>
	private long arrivalTime_;

	public SCNpcVisitorModel()
	{
		this.arrivalTime_ = 0L;
	}

	~SCNpcVisitorModel()
	{
	}

	/// <summary>
	/// Private constructor; the visitor status field is left at its default value.
	/// </summary>
	private SCNpcVisitorModel(string itemId, int quantiy, int coinRewarded)
	{
		this.itemId_ = itemId;
		this.quantity_ = quantiy;
		this.coinRewarded_ = coinRewarded;
		this.arrivalTime_ = 0L;
		this.orderStatus_ = sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeNone;
	}

	public bool populate(ELMap aMap)
	{
		// The result of base.populate is not checked, and this method returns true even when keys
		// are missing. Missing numbers load as -1 and a missing item id loads as an empty string.
		base.populate(aMap);
		this.itemId_ = aMap.getStringValueForKey("item_meta_id", "");
		this.coinRewarded_ = aMap.getIntValueForKey("coins", -1);
		this.quantity_ = aMap.getIntValueForKey("quantity", -1);
		this.arrivalTime_ = aMap.getLongLongValueForKey("arrival_time", -1L);
		int intValueForKey = aMap.getIntValueForKey("status", -1);
		// The getter's default of -1 marks a missing "status" key, which becomes None; any other
		// integer is cast to the order-type enum unchecked.
		if (intValueForKey == -1)
		{
			this.orderStatus_ = sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeNone;
		}
		else
		{
			this.orderStatus_ = (sc_kNPCVisitorsOrderType)intValueForKey;
		}
		return true;
	}

	public string getItemId()
	{
		return this.itemId_;
	}

	public int getQuantity()
	{
		return this.quantity_;
	}

	public int getcoinRewarded()
	{
		return this.coinRewarded_;
	}

	public sc_kNPCVisitorsStatus getVisitorStatus()
	{
		sc_kNPCVisitorsStatus result = sc_kNPCVisitorsStatus.sc_kNPCVisitorsStatusNone;
		// Reaching the arrival time counts as Busy, and earlier times count as Idle. For example,
		// server time 1000 with arrival 900 gives Busy. A missing arrival_time loads as -1, so any
		// non-negative server time gives Busy.
		if (VGGameLoader.sharedInstance().getServerTime() >= this.arrivalTime_)
		{
			result = sc_kNPCVisitorsStatus.sc_kNPCVisitorsStatusBusy;
		}
		else
		{
			result = sc_kNPCVisitorsStatus.sc_kNPCVisitorsStatusIdle;
		}
		return result;
	}

	public ELMap getMapR()
	{
		// Writes the same five keys that populate reads, so a map from here can be loaded back;
		// "status" carries orderStatus_, not the visitor status.
		ELMap mapR = base.getMapR();
		mapR.setKeyValue("item_meta_id", new ELString(this.itemId_));
		mapR.setKeyValue("coins", new ELInt(this.coinRewarded_));
		mapR.setKeyValue("arrival_time", new ELLong(this.arrivalTime_));
		mapR.setKeyValue("quantity", new ELInt(this.quantity_));
		mapR.setKeyValue("status", new ELInt((int)this.orderStatus_));
		return mapR;
	}

	public string getAsJSON()
	{
		// The coin value is placed inside quotes and the quantity is not, and the item key here is
		// "item_mId" rather than the map key. Item "a" with 5 coins and quantity 2 gives
		// {"item_mId":"a","coins":"5","quantity":2}.
		return string.Concat(new object[]
		{
			"{\"item_mId\":\"",
			this.itemId_,
			"\",\"coins\":\"",
			this.coinRewarded_,
			"\",\"quantity\":",
			this.quantity_,
			"}"
		});
	}

	public sc_kObjectType getObjectType()
	{
		return sc_kObjectType.sc_kObjectTypeNPCVisitors;
	}

	public void setStatus(sc_kNPCVisitorsStatus status)
	{
		this.status_ = status;
	}

	public long getArrivalTime()
	{
		return this.arrivalTime_;
	}

	public void setArrivalTime(long time)
	{
		this.arrivalTime_ = time;
	}

	public sc_kNPCVisitorsOrderType getOrderStatus()
	{
		return this.orderStatus_;
	}

	public void setOrderStatus(sc_kNPCVisitorsOrderType status)
	{
		this.orderStatus_ = status;
	}

	public void setItemId(string itemId)
	{
		this.itemId_ = itemId;
	}

	public void setQuantity(int quantity)
	{
		this.quantity_ = quantity;
	}

	public void setcoinRewarded(int coins)
	{
		this.coinRewarded_ = coins;
	}
}
