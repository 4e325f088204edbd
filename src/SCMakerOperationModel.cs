/// <summary>
/// Holds one maker order: a client id, meta id, maker id, order id and boost factor, which default
/// to empty strings, 0 and 1. populate returns false on a null map. It reads cid, order_id,
/// maker_id and meta_id in that order and returns false at the first empty string or an order_id of
/// -1, so fields read before the failure stay overwritten. boostUpFactor falls back to 1 when
/// absent. getMapR and getAsJSON write the same five keys, so their output populates again when the
/// ids are non-empty and the order id isn't -1.
/// </summary>
public class SCMakerOperationModel : ELObject {

	private string clientId_;

	private string metaId_;

	private string makerId_;

	private int orderId_;

	private int boostUpFactor_;

	public SCMakerOperationModel () {
		clientId_ = "";
		orderId_ = 0;
		makerId_ = "";
		metaId_ = "";
		boostUpFactor_ = 1;
	}

	public bool populate(ELMap aMap){
		if (aMap == null) {
			return false;
		}
		clientId_ = aMap.getStringValueForKey ("cid", "");
		if (clientId_ == "") {
			return false;
		}
		orderId_ = aMap.getIntValueForKey ("order_id", - 1);
		if (orderId_ == - 1) {
			return false;
		}
		makerId_ = aMap.getStringValueForKey ("maker_id", "");
		if (makerId_ == "") {
			return false;
		}
		metaId_ = aMap.getStringValueForKey ("meta_id", "");
		if (metaId_ == "") {
			return false;
		}
		boostUpFactor_ = aMap.getIntValueForKey ("boostUpFactor", 1);
		return true;
	}

	public int getBoostUpFactor()
	{
		return boostUpFactor_;
	}

	public string getClientId(){
		return clientId_;
	}

	public string getMakerId(){
		return makerId_;
	}

	public string getMetaId(){
		return metaId_;
	}

	public int getOrderId(){
		return orderId_;
	}

	public void setOrderId(int orderId){
		orderId_ = orderId;
	}

	public void setBoostUpFactor(int factor)
	{
		boostUpFactor_ = factor;
	}

	public ELMap getMapR(){
		ELMap aMap = new ELMap ();
		aMap.setKeyValue ("cid", new ELString (clientId_));
		aMap.setKeyValue ("meta_id", new ELString (metaId_));
		aMap.setKeyValue ("maker_id", new ELString (makerId_));
		aMap.setKeyValue ("order_id", new ELInt (orderId_));
		aMap.setKeyValue ("boostUpFactor", new ELInt (boostUpFactor_));
		return aMap;
	}
    public string getAsJSON()
        {
            string toReturn = "{\"" +
                "cid" + "\":\"" + clientId_ + "\"" + "," +
                "\"" + "meta_id" + "\":\"" + metaId_ + "\"" + "," +
                "\"" + "maker_id" + "\":\"" + makerId_ + "\"" + "," +
                "\"" + "order_id" + "\":" + orderId_ + "," +
                "\"" + "boostUpFactor" + "\":" + boostUpFactor_ + "}";
            return toReturn;
        }

}
