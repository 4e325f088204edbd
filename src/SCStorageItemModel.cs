/// <summary>
/// Holds one storage entry: a client id, meta id, storage id and count. One constructor takes the
/// client id from the shared game state, one takes it as an argument, and the empty one leaves the
/// defaults. populate reads cid, meta_id, storage_id and count in that order and returns false at
/// the first empty string or a count of -1, so fields read before the failure stay overwritten.
/// getMapR writes all four keys for storage, while getLogMapR writes only meta_id and count.
/// </summary>
public class SCStorageItemModel : ELObject {

	private int count_;

	private string metaId_;

	private string clientId_;

	private string storageId_;

    public SCStorageItemModel(){
		
	}
	public SCStorageItemModel(string key, int pCount, string storageKey){
		bool isDefaultClientId = false;
		clientId_ = SCGameState.sharedGameState (true).getClientId (isDefaultClientId);
		metaId_ = key;
		count_ = pCount;
		storageId_ = storageKey;
	}

    public SCStorageItemModel(string key, int pCount, string storageKey, string clientId)
    {
        clientId_ = clientId;
        metaId_ = key;
        count_ = pCount;
        storageId_ = storageKey;
    }

	public bool populate(ELMap aMap){

		clientId_ = aMap.getStringValueForKey ("cid", "");
		if (clientId_ == "") {
			return false;
		}

		metaId_ = aMap.getStringValueForKey ("meta_id", "");
		if (metaId_ == "") {
			return false;
		}

		storageId_ = aMap.getStringValueForKey ("storage_id", "");
		if (storageId_ == "") {
			return false;
		}	

		int count = aMap.getIntValueForKey ("count", - 1);
		if (count == - 1) {
			return false;
		}
		setCount (count);

		return true;
	}

    public string getStorageId() {
		return storageId_;
	}

	private string getClientId(){
		return clientId_;
	}

	public string getMetaId(){
		return metaId_;
	}

	public int getCount(){
		return count_;
	}

	public void setCount(int pCount){
		count_ = pCount;
	}

	public ELMap getMapR(){
		ELMap aMap = new ELMap ();
		aMap.setKeyValue ("cid", new ELString (clientId_));
		aMap.setKeyValue ("meta_id", new ELString (metaId_));
		aMap.setKeyValue ("storage_id", new ELString (storageId_));
		aMap.setKeyValue ("count", new ELInt (count_));
		return aMap;
	}
	public ELMap getLogMapR()
	{
		ELMap aMap = new ELMap ();
		aMap.setKeyValue ("meta_id", new ELString (metaId_));
		aMap.setKeyValue ("count", new ELInt (count_));
		return aMap;
	}
        private string getAsJSON()
        {
            string toReturn = "{\"" +
                "cid" + "\":\"" + clientId_ + "\"" + "," +
                "\"" + "meta_id" + "\":\"" + metaId_ + "\"" + "," +
                "\"" + "count" + "\":" + count_ + "," +
                "\"" + "storage_id" + "\":\"" + storageId_ + "\"}";
            return toReturn;
        }

}
