/*
 * Data holder for a resource-needed prompt: title, message and button text, a currency amount, the
 * required item key and count, a premium buy type, an event id and a position. The constructor
 * sets the texts and key to empty and the counts to zero, so those getters return non-null text
 * before any setter runs; the event id starts null.
 */
using UnityEngine;
using UnityEngine.UI;
public class SCResourceNeededInfo : ELObject {
	
	string eventId_;
	string titleText_;
	string messageText_;
	int currency_;
	string buttonText_;
	int requireItemCount_;
	[SerializeField] Image requireItemIconSp_;
	[SerializeField] Image currencyIconSp_;
	string requireItemKey_;
	kGPremiumItemType buyType_;
	Vector2 objPos_;
	
	public SCResourceNeededInfo()
	{
		currency_ =0;
		titleText_ = "";
		buttonText_ = "";
		messageText_ = "";
		requireItemKey_ = "";
		requireItemCount_ = 0;
		currencyIconSp_ = null;
		requireItemIconSp_ = null;
	}
	
	public string getTitleText()
	{
		return titleText_;
		
	}
	public void setTitleText(string text)
	{
		titleText_ = text;
		
	}
	public string getMessageText()
	{
		return messageText_;
		
	}

	public void setMessageText(string text)
	{
		messageText_ = text;
	}
	public int getCurrency()
	{
		return currency_;
		
	}
	public void setCurrency(int count)
	{
		currency_ = count;
		
	}
	public string getButtonText()
	{
		return buttonText_;
		
	}
	public void setButtonText(string text)
	{
		buttonText_ = text;
		
	}
	
	/// <summary>
	/// Read by SCResourceNeededCell.updateCell for its count label, e.g. 3 shows "x 3".
	/// </summary>
	public int getRequireItemCount()
	{
		return requireItemCount_;
		
	}
	
	public void setRequireItemCount(int count)
	{
		requireItemCount_ = count;
		
	}
	
	public kGPremiumItemType getBuyType()
	{
		return buyType_;
		
	}
	public void setBuyType(kGPremiumItemType type)
	{
		buyType_ = type;
		
	}
	
	/// <summary>
	/// SCResourceNeededCell also reads this to choose which icon to load.
	/// </summary>
	public string getRequireItemKey()
	{
		return requireItemKey_;
		
	}
	public void setRequireItemKey(string key)
	{
		requireItemKey_ = key;
	}

	public void setObjectPosition(Vector2 pos)
	{
		objPos_ = pos;
	}

	public Vector2 getObjectPosition()	
	{
		return objPos_;
	}

	public void setEventId(string eventId)
	{
		eventId_ = eventId;
	}

	public string getEventId()
	{
		return eventId_;
	}
}
