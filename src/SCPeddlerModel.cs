using UnityEngine;



/**
* @class SCPeddlerModel
* @Inherit SCWalkModel.
* @Description model class for peddler character.
*
* @Property {bool} isSpecialOrder_, flag to set wether the special order is active or not.
* @Property {string} lastItem_, to store item id for the last order. It will be used to create uinque item order.
* @Property {string} secondlastItem_, to store item id for the second last order. It will be used to create unique item order.
* @Property {long} arrivalTime_, to store the arrival time of the peddler.
* @Property {string} itemId_, to store item id for the item that will be added in user inventory.
* @Property {int} quantity_, to store quantity for the order.
* @Property {int} price_, to store the price of the item with respect to quantity.
* @Property {int} freeSpecialOrderConsumedCount_, to store that how many times the special order is consumed after purchasing Gold Mine Booster upsell.
* @Property {sc_kPeddlerStatus} status_, to set current status of peddler.
*/

public class SCPeddlerModel : SCWalkModel {

	private bool isSpecialOrder_;
	private string lastItem_;
	private string secondlastItem_;
	private long arrivalTime_;
	private string itemId_;
	private int quantity_;
	private int price_;
	private int freeSpecialOrderConsumedCount_;
	private sc_kPeddlerStatus status_;

	/* @Constructor */
	public SCPeddlerModel() : base() {
		arrivalTime_ = 0;
	}

	/**
	* @method SCPeddlerModel.cs, constructor for user defined values.
	* @param {string} itemId, to store itemId of the item.
	* @param {int} quantiy, to store value of the pack.
	* @param {int} price, to store price of the pack.
	* @param {bool} isSpecialOrder, to store isSpecialOrder flag.
	*/

	public SCPeddlerModel(string itemId, int quantiy, int price, bool isSpecialOrder) {
		itemId_ = itemId;
		quantity_ = quantiy;
		price_ = price;
		isSpecialOrder_ = isSpecialOrder;
		arrivalTime_ = 0;
	}

	/** @description populate method used to parse serialize data of peddler.
		@param ELMap aMap instance.
		@return bool.
	*/
	public bool populate(ELMap aMap) {
		itemId_ = aMap.getStringValueForKey("item_meta_id", "");
		// Missing price or quantity fall back to -1, which the UI treats as an empty order and
		// asks the manager to refill.
		price_ = aMap.getIntValueForKey("coins", -1);
		quantity_ =  aMap.getIntValueForKey("quantity", -1);
		arrivalTime_ = aMap.getLongLongValueForKey("arrival_time", -1);
		// A missing flag reads as false, so older saves load as a normal, non-special order.
		isSpecialOrder_ = (aMap.getBoolValueForKey(Constants.KG_KEY_IS_SPECIAL_ORDER, 0) == true);
		// A missing counter starts at zero, so the free special order count restarts for saves
		// that never stored it.
		freeSpecialOrderConsumedCount_ = aMap.getIntValueForKey(Constants.KG_KEY_Free_SPECIAL_ORDER_CONSUMED, 0);
		secondlastItem_ = aMap.getStringValueForKey(Constants.KG_KEY_SECOND_LAST_ITEM, "");
		lastItem_ = aMap.getStringValueForKey(Constants.KG_KEY_LAST_ITEM, "");
		return true;
	}

	/**
	* @description getItemId methos use to get item_meta_id for item.
	* @return {string}.
	*/
	public string getItemId() {
		return itemId_;
	}

	/**
	* @description getQuantity method use to get quantity for item.
	* @return {int}.
	*/
	public int getQuantity() {
		return quantity_;
	}

	/**
	* @description getPrice method use to get price for item.
	* @return {int}.
	*/
	public int getPrice() {
		return price_;
	}

	/**
	* @description getPeddlerStatus method use to get peddler character current status.
	* @return {sc_kPeddlerStatus}.
	*/

	public sc_kPeddlerStatus getPeddlerStatus() {
		sc_kPeddlerStatus stat = sc_kPeddlerStatus.sc_kPeddlerStatusNone;

		// The peddler counts as busy from the moment server time reaches the stored arrival time;
		// a zero arrival time from the constructors makes him busy at once, and -1 from a missing
		// key in populate does the same.
		if(VGGameLoader.sharedInstance().getServerTime() >= arrivalTime_) {
			stat = sc_kPeddlerStatus.sc_kPeddlerStatusBusy;
		}else {
			stat = sc_kPeddlerStatus.sc_kPeddlerStatusIdle;
		}

		return stat;
	}
	/**
	* @description getMapR method used to serialize the model class with all override data.
	* @return {ELMap}.
	*/
	public ELMap getMapR() {
		// Peddler keys are added on top of the walk model map, so the base keys are written first
		// and these keys take precedence if a name collides.
		ELMap result = base.getMapR();
		result.setKeyValue("item_meta_id", new ELString(itemId_));
		result.setKeyValue("coins", new ELInt(price_));
		result.setKeyValue("arrival_time", new ELLong(arrivalTime_));
		result.setKeyValue("quantity", new ELInt(quantity_));
		result.setKeyValue(Constants.KG_KEY_IS_SPECIAL_ORDER, new ELBool(isSpecialOrder_));
		result.setKeyValue(Constants.KG_KEY_Free_SPECIAL_ORDER_CONSUMED, new ELInt(freeSpecialOrderConsumedCount_));
		// The last two item ids are saved with the order so the next order can be kept different
		// from both after a reload.
		result.setKeyValue(Constants.KG_KEY_SECOND_LAST_ITEM, new ELString(secondlastItem_));
		result.setKeyValue(Constants.KG_KEY_LAST_ITEM, new ELString(lastItem_));
		return result;
	}

	/**
	* @description getObjectType method use to get object type for any model.
	* @return {sc_kObjectType}.
	*/
	public sc_kObjectType getObjectType() {
		
		return sc_kObjectType.sc_kObjectTypePeddler;
	}

	/**
	* @description set the current status of the peddler.
	*/
	private void setStatus(sc_kPeddlerStatus status) {
		status_ = status;
	}

	/**
    * @description  to get the arrival time of peddler.
	* @returns {long} , peddler arrival time.
    */
	public long getArrivalTime() {
		return arrivalTime_;
	}

	/**
    * @description  to set arrival time of peddler.
	* @param {long} time, arrival time of peddler.
    */
	public void setArrivalTime(long time) {
		arrivalTime_ = time;
	}

	/**
    * @description  to set itemId of the product.
	* @param {string} itemId, to store item id for the item that will be added in user inventory.
    */
	public void setItemId(string itemId) {
		itemId_ = itemId;
	}

	/**
    * @description  to  set quantity of the product.
	* @param {int} quantity, to store quantity for the order.
    */
	public void setQuantity(int quantity) {
		quantity_ = quantity;
	}

	/**
    * @description  to set price of the product.
	* @param {int} price, to store the price of the item with respect to quantity.
    */
	public void setPrice(int price) {
		price_ = price;
	}

	/**
     * @description to get the special order of the product is available or not.
     * @returns {isSpecialOrder_} , true if the special order is available else false.
     */
	public bool getIsSpecialOrder() {
		return isSpecialOrder_;
	}

	/**
     * @description  to set special order for peddler products.
     * @param {bool} specialOrder, true if special order is availabe else false.
     */
	public void setIsSpecialOrder(bool specialOrder) {
		isSpecialOrder_ = specialOrder;
	}
	
	
	/**
     * @description to get the last item id.
     * @returns {lastItem_} , the last item id.
     */
	public string getLastItem() {
		return lastItem_;
	}

	/**
     * @description to get the secondLastItem ID
     * @returns {secondlastItem_} , the second last item id.
     */
	public string getSecondLastItem() {
		return secondlastItem_;
	}

	/**
     * @description  to set last item id.
	 * @param {string} item , item id for last item.
     */
	public void setLastItem(string item) {
		lastItem_ = item;
	}

	/**
     * @description  to set second last item id.
	 * @param {string} item , item id for second last item.
     */
	public void setSecondLastItem(string item) {
		secondlastItem_ = item;
	}

	/**
     * @description  to get the special order consumed count.
	 * @return {int} , return how many times the special order is consumed after purchasing.
     */
	public int getSpecialOrderConsumedCount() {
		return freeSpecialOrderConsumedCount_;
	}

	/**
     * @description  to set specialOrderConsumed count.
	 * @param {int} count , specialOrderConsumed count.
     */
	public void setSpecialOrderConsumedCount(int count) {
		freeSpecialOrderConsumedCount_ = count;
	}

	/**
     *  @description increase free special order consumed count while completing special order.
     */
	public void specialOrderConsumed() {
		// Only ever counts up here; lowering it takes setSpecialOrderConsumedCount.
		freeSpecialOrderConsumedCount_++;
	}
}
