/*
 * Models a delivery order: ids, deadline time, coin and XP rewards, speed-up cost, board position,
 * name, and a list of SCOrderItemModel lines. populate accepts a map only when every required
 * field is present and each item parses. getMapR, getAsJSON, getLogMapR and getOrderDeleteMapR
 * write different subsets of the fields for saving, sending and logging. Remaining time and
 * impossibility are computed on each call from the server time and the items.
 */
using UnityEngine;
using System;

public class SCOrdersModel : ELObject
{
	string clientId_;
	long time_;
	int xps_;
	int coins_;
	int position_;
	int speedUpCost_;
	string orderName_;
	string clientMetaId_;
	bool isNewOrder_;
	/// <summary>
	/// Text form of position_, refreshed by populate and getTemplateNumber and written as
	/// template_id. After setPosition, getMapR still writes the old value until getTemplateNumber
	/// runs.
	/// </summary>
	string templateNumber;
	ELArray orderItems_;
	/// <summary>
	/// Sentinel for a missing speedup_cost or position, since 0 is a valid value for both.
	/// </summary>
	int DEFAULT_VALUE = -1;
	
	public SCOrdersModel():base()
	{
		position_ = 0;
		templateNumber = "";
		clientId_ = "";
		time_ = 0;
		coins_ = 0;
		xps_ = 0;
		orderName_ = "";
		speedUpCost_ = 0;
		orderItems_ = new ELArray();
		isNewOrder_ = false;
		clientMetaId_ = "";
	}
	
	public bool populate(ELMap aMap)
	{
		// Fields are assigned in order, and the first missing one returns false with the earlier
		// fields already set.
		clientId_ = aMap.getStringValueForKey("cid", "");
		if(clientId_.Equals(""))
		{
			return false;
		}
		clientMetaId_ = aMap.getStringValueForKey("meta_id", "");
		
		// -1 marks a missing time.
		time_ = aMap.getLongLongValueForKey("time", -1);
		if(time_.Equals(-1L))
		{
			return false;
		}
		
		coins_ = aMap.getIntValueForKey("coins", 0);
		// Coins and XP default to 0, so a zero reward counts as missing and rejects the order.
		if(coins_ == 0)
		{
			return false;
		}
		
		xps_ = aMap.getIntValueForKey("xp", 0);
		if(xps_ == 0)
		{
			return false;
		}
		speedUpCost_ = aMap.getIntValueForKey("speedup_cost", DEFAULT_VALUE);
		if(speedUpCost_ == DEFAULT_VALUE)
		{
			return false;
		}
		
		position_ = aMap.getIntValueForKey("position", DEFAULT_VALUE);
		if(position_ == DEFAULT_VALUE)
		{
			return false;
		}	
		
		templateNumber = position_.ToString();
		
		
		orderName_ = aMap.getStringValueForKey("order_name", "");
		if(orderName_.Equals(""))
		{
			return false;
		}
		
		ELArray temp = (ELArray)aMap.getValueForKey("order_items");
		if(temp == null)
		{
			return false;
		}
		
		int totalCount = temp.count();
		
		// Items are appended to orderItems_ without clearing it first. One item that fails to
		// parse fails the whole order, with the items before it already added.
		for(int iter = 0; iter < totalCount; iter++)
		{
			ELMap item = (ELMap)temp.getValueAtIndex(iter);
			SCOrderItemModel itemModel = new SCOrderItemModel();
			
			if(!itemModel.populate(item))
			{
				return false;
			}
			
			orderItems_.addValue(itemModel);
			
		}
		
		return true;
	}
	
	public string getClientMetaId()
	{
		return clientMetaId_;
	}
	
	public void setClientMetaId(string metaId)
	{
		clientMetaId_ = metaId;
	}
	
	public string getTemplateNumber()
	{
		templateNumber = position_.ToString();
		return templateNumber;
	}
	
	public void setTemplateNumber(string oNum)
	{
		templateNumber = oNum;
	}
	
	public void setClientId(string cId)
	{
		clientId_ = cId;
	}
	
	public void setPublishTime(long time)
	{
		time_ = time;
	}
	
	
	public string getClientId()
	{
		return clientId_;
	}
	
	public long getPublishTime()
	{
		return time_;
	}
	
	public int getCoins()
	{
		return coins_;
	}
	public void setCoins(int coins)
	{
		coins_ = coins;
	}
	
	public int getXPs()
	{
		return xps_;
	}
	public void setXPs(int xps)
	{
		xps_ = xps;
	}
	
	public string getOrderName()
	{
		// The catalogue client's name takes precedence when the meta id resolves; otherwise the
		// stored order_name is returned.
		if(clientMetaId_ != "") {
			SCVGOrderClient vgOrder = (SCVGOrderClient) VGObject.getObjectForKey(clientMetaId_);
			if(vgOrder != null) {
				return vgOrder.getName();
			}
			
		}
		return orderName_;
	}
	
	public void setOrderName(string name)
	{
		orderName_ = name;
	}
	
	public void setIsNewOrder(bool newOrder)
	{
		isNewOrder_ = newOrder;
	}
	
	public bool getIsNewOrder()
	{
		return isNewOrder_;
	}
	
	public int getSpeedUpCost()
	{
		return speedUpCost_;
	}
	
	public void setPosition(int pos)
	{
		position_ = pos;
	}
	
	public int getPosition()
	{
		return position_;
	}
	
	
	
	public ELArray getOrderItems()
	{
		return orderItems_;
	}
	
	public void setOrderItems(ELArray oItems)
	{
		// A null array is ignored, so the current items stay in place.
		if(oItems != null)
		{
			orderItems_ = null;
			orderItems_ = oItems;
		}
		
	}
	
	public bool getIsOrderDeleted()
	{
		long serverTime = VGGameLoader.sharedInstance().getServerTime();
		// True while time_ is still ahead of the server time, which is exactly when
		// getOrderRemainingTime is positive.
		if((time_ - serverTime) > 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public long getOrderRemainingTime()
	{
		long serverTime = VGGameLoader.sharedInstance().getServerTime();
		// Example: time_ 500 and server time 420 give 80; the result turns negative once the time
		// has passed.
		return (time_ - serverTime);
	}
	
	public string getAsJSON()
	{
		
		// Coins and xp are written as quoted strings, while position, time and speedup_cost are
		// bare numbers.
		string json = "{\"position\":" + position_.ToString() + ",\"time\":" + time_.ToString() + ",\"coins\":\"" + coins_.ToString() + "\",\"xp\":\"" + xps_.ToString() + "\",\"order_name\":\"" + orderName_ + "\",\"speedup_cost\":" + speedUpCost_.ToString() + ",\"order_items\":[";
		
		int itemCount = orderItems_.count();
		
		for(int iter = 0; iter < itemCount; iter++)
		{
			SCOrderItemModel item = (SCOrderItemModel)orderItems_.getValueAtIndex(iter);
			json = json + item.getAsJSON();
			
			// A comma goes between items only, never after the last one.
			if(iter != (itemCount - 1))
			{
				json = json + ",";
			}
		}			
		
		json = json + "]}";
		return json;
	}
	
	
	public ELMap getMapR()
	{
		ELMap map = new ELMap();
		
		map.setKeyValue("template_id", new ELString(templateNumber));
		map.setKeyValue("cid", new ELString(clientId_));
		map.setKeyValue("time", new ELLong(time_));
		map.setKeyValue("coins", new ELInt(coins_));
		map.setKeyValue("xp", new ELInt(xps_));
		map.setKeyValue("position", new ELInt(position_));
		map.setKeyValue("speedup_cost", new ELInt(speedUpCost_));
		map.setKeyValue("order_name", new ELString(orderName_));
		map.setKeyValue("meta_id", new ELString(clientMetaId_));
		
		// An empty item list still writes an empty order_items array; null entries are skipped.
		ELArray auxArr = getOrderItems();	
		int count = auxArr.count();
		ELArray jsonArray = null;
		jsonArray = new ELArray();
		if(count > 0)
		{
			for(int itr = 0; itr < count; itr++)
			{
				SCOrderItemModel itemModel = (SCOrderItemModel)auxArr.getValueAtIndex(itr);
				
				if(itemModel != null)
				{
					ELMap iMap = itemModel.getMapR();
					jsonArray.addValue(iMap);
				}
			}
		}
		else
		{
			SC.Log("order item are null");
		}
		map.setKeyValue("order_items", jsonArray);
		jsonArray = null;
		return map;
	}
	
	
	public ELMap getLogMapR()
	{
		ELMap map = new ELMap();
		// The log map uses its own key names: order_id carries the client id and client_id carries
		// the order name, and items use their product log keys.
		map.setKeyValue("xp_reward", new ELInt(xps_));
		map.setKeyValue("coins_reward", new ELInt(coins_));	
		map.setKeyValue("order_id", new ELString(clientId_));		
		map.setKeyValue("client_id", new ELString(orderName_));
		ELArray auxArr = getOrderItems();	
		int count = auxArr.count();
		ELArray jsonArray = null;
		jsonArray = new ELArray();
		if(count > 0)
		{
			for(int itr = 0; itr < count; itr++)
			{
				SCOrderItemModel itemModel = (SCOrderItemModel)auxArr.getValueAtIndex(itr);
				
				if(itemModel != null)
				{
					ELMap iMap = itemModel.getLogMapR();
					jsonArray.addValue(iMap);
					iMap = null;
				}
			}
		}
		map.setKeyValue("order_items", jsonArray);
		jsonArray = null;
		
		return map;
	}
	
	public void setSpeedUpCost(int cost)
	{
		speedUpCost_ = cost;
	}
	
	public ELMap getOrderDeleteMapR()
	{
		ELMap @params = new ELMap();
		
		@params.setKeyValue("cid", new ELString( this.clientId_));
		@params.setKeyValue("template_id",new ELString(this.templateNumber));
		
		return @params;
	}
	
	public void deleteOrder()
	{
		// Leaves orderItems_ null, so getOrderItems returns null until setOrderItems supplies a
		// new list.
		getOrderDeleteMapR();
		// delete all order items
		orderItems_ = null;
	}
	
	public bool isOrderImpossible()
	{
		// True as soon as any item reports itself impossible; the remaining items are not checked.
		int totalOrderItems = orderItems_.count();
		
		for(int iter = 0; iter < totalOrderItems; iter++) 
		{
			SCOrderItemModel orderItem = (SCOrderItemModel) orderItems_.getValueAtIndex(iter);
			if(orderItem.isOrderItemImpossible()==true) {
				return true;
			}
		}
		
		return false;	
	}
}
