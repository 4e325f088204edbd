/*
 * Loads one in-app purchase row and applies any running sale to it. populate reads twelve columns
 * after the base ones. It skips the points column and instead takes the points from remote
 * configuration, keyed by the bundle identifier with dots replaced by underscores. It then parses
 * the price, sale SKU list, version window and discount map. Finally it scans
 * InAppPurchaser.GowOffers, where a live offer for this bundle multiplies the points and switches
 * on a coin or gem sale indicator in SCControlLayer. SetPoints can overwrite the points
 * afterwards.
 */
using UnityEngine;
using System;
using System.Data;

/**
 * SCVGInAppItem
 * Represents inappItem
 */
public class SCVGInAppItem : VGItem {

		protected int points_;
		protected int oldpoints;
    	protected float value_;
		protected int priceTier_;
		protected int displayOrder_;
		protected String description_;
		protected String bundleIdentifier_;
		protected ELArray availableSaleSku_;

		public kGPremiumItemType premium_item_type_;

		protected float minVersion_;
		protected float maxVersion_;
		protected ELMap discountedValues_;

		protected bool shouldDisplay_;

		/// <summary>
		/// Despite its name, this holds the offer's end instant in UTC, computed from milliseconds
		/// since the Unix epoch. It keeps its default when no offer matches this bundle.
		/// </summary>
		protected DateTime OfferTimeLeft;

		/// <summary>
		/// Starts availableSaleSku_ as an empty array that populate appends to, and leaves
		/// discountedValues_ null until populate parses the map.
		/// </summary>
		public SCVGInAppItem() : base() {
			this.oldpoints = 0;
			this.value_ = 0;
			this.points_ = 0;
			this.priceTier_ = 0;
			this.displayOrder_ = 0;
			this.description_ = "";
			this.bundleIdentifier_ = "";
			this.premium_item_type_ = kGPremiumItemType.kItemCoin;
			this.availableSaleSku_ = new ELArray();
			this.discountedValues_ = null;
		}

		public static new string getQueryCols() {
			return VGItem.getQueryCols() + ",bundle_identifier,description,points,price_tier,value,type,display_order,available_sale_sku,min_version,max_version,available_sale_values,should_display";
		}
    
		public static new int getQueryColCount() {
			return (VGObject.getQueryColCount() + 12);
		}

		public override void populate(ELSqliteDbManager aDbManager,IDataReader aRowResult, 
	                              ELSqliteStatus pSqliteStatus, object aParentRef ,object aCustomObj)
		{
			base.populate(aDbManager,aRowResult,pSqliteStatus,aParentRef,aCustomObj);
			int aColNum = VGObject.getQueryColCount();
			
			bundleIdentifier_ = ELSqliteDbObject.getStringVal(aRowResult, aColNum++, "");
			description_ = ELSqliteDbObject.getStringVal(aRowResult, aColNum++,"");

			string source = bundleIdentifier_.Replace(".", "_");

			// points come from remote configuration instead of the points column
			aColNum++;
			points_= (int)RemoteValues.Instance.getRemoteValue(source).DoubleValue;

			priceTier_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, -1);
    
			
			string defaultPriceArray;
			if (!aRowResult.IsDBNull(aColNum++)) {
				defaultPriceArray = (aRowResult.GetString((aColNum - 1)));
			} else {
				defaultPriceArray = "";
			}
			// default_price ( e.g. "4,0",  "7,1", "6,2", "4,3" )
			if (!String.IsNullOrEmpty(defaultPriceArray)) {
				// Only the first field is used as the default price; if the column is null or
				// empty, value_ keeps the 0 set in the constructor.
				string[] multipleOldPrices = defaultPriceArray.Split(new char[]{VGConstants.VG_PARSE_FIELD_SEPERATOR}, StringSplitOptions.RemoveEmptyEntries);
				value_ = (VGUtil.getFloatField(multipleOldPrices[0]));
			}

			premium_item_type_ = (kGPremiumItemType)ELSqliteDbObject.getIntVal(aRowResult, aColNum++, -1);
			displayOrder_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++,999);
		
			string available_sale_sku_string;
			if (!aRowResult.IsDBNull(aColNum++))
			{
				available_sale_sku_string = (aRowResult.GetString((aColNum - 1)));
			}
			else
			{
				available_sale_sku_string = "";
			}
			if (!String.IsNullOrEmpty(available_sale_sku_string))
			{
				// Each field becomes an ELInt in availableSaleSku_, which
				// isSaleSKUAddedForSalePercent later searches.
				string[] saleValues = available_sale_sku_string.Split(new char[] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string saleValue in saleValues)
				{
					int saleValInt = VGUtil.getIntField(saleValue);
					availableSaleSku_.addValue(new ELInt(saleValInt));
				}
			}

			minVersion_ = (float)(ELSqliteDbObject.getDoubleVal(aRowResult, aColNum++, 1.0));
			// A minimum below 1 is raised to 1, and a maximum below 1, including the -1 default,
			// becomes -1.
			if (minVersion_ < 1.0f) minVersion_ = 1.0f;
			
			maxVersion_ = (float)(ELSqliteDbObject.getDoubleVal(aRowResult, aColNum++, -1));
			if (maxVersion_ < 1.0f) maxVersion_ = -1.0f;
		
			string tempCostArray = ELSqliteDbObject.getStringVal(aRowResult, aColNum++, "{}");
			tempCostArray = VGUtil.removeEscapeCharactors(tempCostArray);
			discountedValues_ = ELJsonUtil.createELMapFromString(tempCostArray);

			shouldDisplay_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0) == 0 ? false : true;

			//sales
			for(int i=0;i<InAppPurchaser.GowOffers.Count;i++) {
				if (InAppPurchaser.GowOffers[i].product == this.bundleIdentifier_) {
					OfferTimeLeft = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc); 
					OfferTimeLeft = OfferTimeLeft.AddMilliseconds(InAppPurchaser.GowOffers[i].FinishedMiliSeconds);
					DateTime now = DateTime.UtcNow;
					TimeSpan time = OfferTimeLeft.Subtract(now);
					
					// Whole seconds left, built from the Days, Hours, Minutes and Seconds parts;
					// an offer that has already finished gives a negative value.
					int time_sec = time.Days*24*60*60 + time.Hours*60*60 + time.Minutes*60 + time.Seconds;
					// Fewer than five seconds left ends the whole scan, so later offers in the
					// list are not checked.
					if (time_sec < 5)
						break;
					// Each matching live offer multiplies the current points, so two matches
					// compound: 100 points with factors 1.5 and 2 end at 300, with oldpoints 150.
					// The product is truncated to int.
					this.oldpoints = points_;
					points_ = (int)(points_ * InAppPurchaser.GowOffers[i].countFactor);
					
					// Coin items show the coin indicator, and every other premium type shows the
					// gem indicator, both with the localized sale title.
					if (premium_item_type_ == kGPremiumItemType.kItemCoin){
						SCControlLayer.sharedControlLayer(true).CoinOfferIndicator.gameObject.SetActive(true);
						SCControlLayer.sharedControlLayer(true).CoinOfferIndicatorText.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.MEGA_SALE_POP_UP_TITLE);
					} 
					else
					{
						SCControlLayer.sharedControlLayer(true).GemOfferIndicator.gameObject.SetActive(true);
						SCControlLayer.sharedControlLayer(true).GemOfferIndicatorText.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.MEGA_SALE_POP_UP_TITLE);
					}
				}
			}
		}

		public DateTime GetOfferTimeLeft() {
			return OfferTimeLeft;
		}

		public override string getResourceCheckPath(int aResourceId) {
			// Resource 2 maps to a fixed path; any other id builds a path from the resource name
			// constant and the version of resource 1.
			if(aResourceId == 2)
				return "/2/";
			else
				return (GConstants.G_GRID_PRODUCT_RESOURCE_1_NAME+getResourceVersion(1));
		}
    
		public String getBundleIdentifier() {
			return bundleIdentifier_;
		}
	
		public int getPoints() {
			return points_;
		}
	
	  public int getOldPoints() {
		return oldpoints;
	  }
	
	  public void SetPoints(int value) {
		points_ = value;
	  }

		public int getPriceTier() {
			return priceTier_;
		}
   
	 	public int getDisplayOrder() {
			return displayOrder_;
		}
    
	 	public float getDefaultPrice() {
			return value_;
		}
		
		public String getDescription() {
			return description_;
		}
	
		public ELArray getAvailableSaleSku() {
			return availableSaleSku_;
		}
	
		public kGPremiumItemType getPremiumItemType() {
			return premium_item_type_;
		}
	
		public bool isSaleSKUAddedForSalePercent(int salePercent) {
			// A null array counts as empty, so the result is false. For SKUs [10, 20] and a
			// salePercent of 20, the scan matches at index 1 and returns true.
			int aCount = (availableSaleSku_ != null)? availableSaleSku_.count():0;
			int i = 0;
			while (i < aCount){
				if (availableSaleSku_.getIntValueAtIndex(i,-1) == salePercent)
					return true;
				i++;
			}
			return false;
		}

		public float getMaximumVersion(){
			return maxVersion_;
		}
		
		public float getMinmumVersion(){
			return minVersion_;
		}

		public float getOfferValueForRate(int rate){
			float offerValue = -1;
			
			if(offerValue < 0)return value_;
			return offerValue;
		}
		
		public ELMap getSaleValuesMap() {
			return discountedValues_;
		}
		
		public bool getShouldDisplay() {
			return shouldDisplay_;
		}

}
