/*
 * Holds one line of an order: a catalogue meta id and a quantity. It is parsed from, and written
 * back to, maps under meta_id and count, with a separate log map under product keys. It also
 * decides whether the line can be fulfilled on the current farm.
 */
using UnityEngine;


public class SCOrderItemModel:ELObject{

	string metaID_;
	int count_;

	public SCOrderItemModel():base(){
		metaID_ = ""; 
		count_ = 0;
	}

	public SCOrderItemModel(string metaId, int count)
	{
		metaID_ = metaId;
		count_ = count;
	}

	public bool populate(ELMap aMap)
	{
		metaID_ = aMap.getStringValueForKey("meta_id", "");
		SC.Log("orders items metaID : "+metaID_);
		if(metaID_.Equals(""))
		{
			return false;
		}

		// A missing count defaults to 1, so only an explicit -1 rejects the item.
		count_ = aMap.getIntValueForKey("count", 1);
		SC.Log("orders items count_ : "+count_);
		if(count_ == -1)
		{
			return false;
		}
	
		return true;
	}
	
	public bool isOrderItemImpossible() {
			
		
		// if order items is make and its parent is not added in the farm then order becomes impossible
		string clientId1 = SCUtil.getChoppedStringByString(metaID_, "_");
		
		// The item is impossible only when the meta id chopped at "_" is 3_1, its barn product has
		// a parent key chopped to 1_6, and the current farm holds no maker with that parent key;
		// every other item is possible.
		if(clientId1.CompareTo("3_1") == 0) {
			
			SCVGBarnProduct vgMaker = ((SCVGBarnProduct)VGObject.getObjectForKey(metaID_));
			
			string parentKey = vgMaker.getParentKey();
			
			if(parentKey.CompareTo("") != 0) {
				// this barn has parent
				
				string parentClientId = SCUtil.getChoppedStringByString(parentKey, "_");
				
				if(parentClientId.CompareTo("1_6") == 0) {
					if(SCGameState.sharedGameState().getFarmManager().getCurrentFarm().getStoreItemCount(parentKey, sc_kObjectType.sc_kObjectTypeMaker) <= 0) {
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	public ELMap getMapR()
	{
		ELMap map = new ELMap();
		
		map.setKeyValue("count", new ELInt(count_));
		map.setKeyValue("meta_id", new ELString(metaID_));
		
		return map;
	}
	
	public ELMap getLogMapR()
	{
		ELMap map = new ELMap();
		
		map.setKeyValue("product_num", new ELInt(count_));
		map.setKeyValue("product_id", new ELString(metaID_));		
		
		return map;
	}
	
	public string getMetaId()
	{
		return metaID_;
	}
	
	public int getCount()
	{
		return count_;
	}
	
	public string getAsJSON()
	{
		string json = "{\"meta_id\":\"" + metaID_ + "\",\"count\":" + count_.ToString() + "}";
		return json;
	}
}
