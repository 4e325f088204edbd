/*
 * Product definition read from a database row that extends the base product with a storage type,
 * sell price type and range, a count factor, a localized description and completion experience.
 * getQueryCols and getQueryColCount extend the base query, and populate reads the extra columns in
 * the same order right after the base ones, so all three must change together. The getters return
 * the loaded values; populate does not assign the order reward fields.
 */
using System;
using System.Data;

public class SCVGStorageOperationProduct : VGProduct
    {
        protected kGStorageType storage_type_;
        protected kGPremiumItemType sell_price_type_;
        protected int min_sell_price_;
        protected int avg_sell_price_;
        protected int max_sell_price_;
        protected int sell_price_count_factor_;
        protected string description_;
        protected int completion_xp_;
        
        /// <summary>
        /// Adds six columns: storage type, sell price type, price range, count factor, description
        /// and completion XP, in the order populate reads them.
        /// </summary>
        public static new int getQueryColCount()
        {
            return (VGProduct.getQueryColCount() + 6);
        }
        
        public static new string getQueryCols()
        {
            // The description column name passes through VGLoadUtil.getLocalName, but it still
            // counts as a single column in getQueryColCount.
            return (VGProduct.getQueryCols() + ",storage_type_,sell_price_type_,sell_price_range_,sell_price_count_factor_"
                    + VGLoadUtil.getLocalName(",description_") + ",completion_xp_");
        }
        
        public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, System.Object aParentRef, System.Object aCustomObj)
        {
            base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);
            
            // Base columns fill the first getQueryColCount positions, so this product's columns
            // start right after them.
            int colCount = VGProduct.getQueryColCount();
            storage_type_ = (kGStorageType)ELSqliteDbObject.getIntVal(aRowResult, colCount++, 0);
            sell_price_type_ = (kGPremiumItemType)ELSqliteDbObject.getIntVal(aRowResult, colCount++, 0);
            // colCount is advanced inside IsDBNull, so GetString reads colCount-1, which is the
            // same price range column. A null column gives an empty string and skips the price
            // parsing.
            string price_range = aRowResult.IsDBNull(colCount++) ? "" : aRowResult.GetString(colCount-1);
            if(!string.IsNullOrEmpty(price_range))
            {
                // The range must split into at least three non-empty parts, in the order min,
                // average, max; fewer parts make the indexing below throw.
                string[] priceStrings = price_range.Split(new char[] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);
                min_sell_price_ = VGUtil.getIntField(priceStrings[0]);
                avg_sell_price_ = VGUtil.getIntField(priceStrings[1]);
                max_sell_price_ = VGUtil.getIntField(priceStrings[2]);
            }
            sell_price_count_factor_ = ELSqliteDbObject.getIntVal(aRowResult, colCount++, 0);
            
            // Any negative value flags the row as invalid data and returns before the description
            // and completion XP are read, so those two are not set from this row.
            if(min_sell_price_ < 0 || max_sell_price_ < 0 || avg_sell_price_ < 0 || sell_price_count_factor_ < 0)
            {
                pSqliteStatus.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
                return;
            }
            
            description_ = ELSqliteDbObject.getStringVal(aRowResult, colCount++, "");
            completion_xp_ = ELSqliteDbObject.getIntVal(aRowResult, colCount++, 0);
        }
        
        public string getDescription()
        {
            return description_;
        }
        
        public virtual int getProcessingTime()
        {
            return 0;
        }
        
        /// <summary>
        /// Resource 2 yields its numeric id wrapped in slashes. Any other id, including the default
        /// 1, yields the grid product resource name followed by resource 1's version.
        /// </summary>
        public override string getResourceCheckPath(int aResourceId = 1)
        {
            if (aResourceId == (int)kVGResourceId.kVGResourceId2)
            {
                return "/"+((int)kVGResourceId.kVGResourceId2) + "/";
            }
            else
            {
                // Resource 1 
                return (GConstants.G_GRID_PRODUCT_RESOURCE_1_NAME + getResourceVersion(1));
            }
        }
        
        public int getCompletionXp()
        {
            return completion_xp_;
        }
        
        public kGStorageType getStorageType()
        {
            return storage_type_;
        }
        
        /// <summary>
        /// populate in this class does not assign the four order fields, and the virtual getters
        /// below return them as they stand.
        /// </summary>
        protected int orderRewardCoins_;
        
        protected int orderRewardXps_;
        
        protected int trainOrderCarType_;
        
        protected string trainOrderGroup_;
        
        public virtual int getOrderRewardCoins()
        {
            return orderRewardCoins_;
        }
        
        public virtual int getOrderRewardXps()
        {
            return orderRewardXps_;
        }
        
        public virtual int getTrainOrderCarType()
        {
            return trainOrderCarType_;
        }
        
        public virtual string getTrainOrderGroup()
        {
            return trainOrderGroup_;
        }
        
        public int getMinSellPrice()
        {
            return min_sell_price_;
        }
        
        public int getMaxSellPrice()
        {
            return max_sell_price_;
        }
        
        public int getDefaultSellPrice()
        {
            return avg_sell_price_;
        }
        
        public int getSellPriceCountFactor()
        {
            return sell_price_count_factor_;
        }
        
        public kGPremiumItemType getSellPriceType()
        {
            return sell_price_type_;
        }
    }
