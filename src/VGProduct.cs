/*
 * Adds buy and sell prices, a version range, a visibility list, new and active flags, and a
 * starting level to an item. These are read by position from the eight columns after VGObject's.
 * Buy prices can be discounted during the load when a running special offer matches. A negative
 * price sets the status to invalid data and stops populate, leaving the later fields unread.
 */
using UnityEngine; 
using System;
using System.Data;
using System.Linq;
using LitJson;

public class VGProduct : VGItem
{

	protected ELMapI buyBuckets_;
	protected ELMapI sellBuckets_;
	protected float minVersion_;
	protected float maxVersion_;
	protected bool isActive_;
	protected ELMapI visibleTo_;
	protected int oldPrice;
	protected DateTime OfferTimeLeft;
	protected bool isNew_;
	public ELMapI getSellBuckets(){
		return sellBuckets_;
	}
	protected int visibleFromLevel_;
	public VGProduct()
	{
	}

	public override void   populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
	{
		base.populate( aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj );
		// Columns are read in the order getQueryCols appends them, so adding a column means
		// changing getQueryCols, getQueryColCount and this sequence together.
		int idx = VGObject.getQueryColCount();
		string buyBucket = aRowResult.GetString(idx++);
		if (buyBucket != null)
		{
			buyBuckets_ = new ELMapI();
            oldPrice = 0;
				// Each record between record separators becomes one VGBuyBucket, stored under its
				// ID after any offer discount.
				foreach (string strBucket in buyBucket.Split(new char[]{VGConstants.VG_PARSE_RECORD_SAPERTOR}, StringSplitOptions.RemoveEmptyEntries))
				{
					VGBuyBucket newBucket= new VGBuyBucket( strBucket );
                    // The break only leaves the name loop, so a later matching offer is applied to
                    // the already reduced value.
                    foreach(SpecialOffer Offer in InAppPurchaser.GowOffers)
                    {
                        if(AllNames != null)
                        {
                            foreach(string name in AllNames)
                            {
                                if(Offer.product.Contains(name))
                                {
                                    // The offer's end is given in milliseconds since the Unix
                                    // epoch in UTC, so it is added to the epoch to get an absolute
                                    // end time.
                                    OfferTimeLeft = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                                    OfferTimeLeft = OfferTimeLeft.AddMilliseconds(Offer.FinishedMiliSeconds);
                                    DateTime now = DateTime.UtcNow;
                                    TimeSpan remainingTimeSpan = OfferTimeLeft.Subtract(now);
                                    // The remaining time is summed into whole seconds, and less
                                    // than 5 skips the offer. For example, 0 d 0 h 0 m 4 s gives
                                    // 4, and an expired offer gives a negative total.
                                    if((remainingTimeSpan.Days*86400 + remainingTimeSpan.Hours*3600 + remainingTimeSpan.Minutes*60 + remainingTimeSpan.Seconds) < 5)
                                        break;
                                    // oldPrice keeps the pre-discount value. The new price is that
                                    // value times priceFactor, truncated toward zero, so 100 at
                                    // 0.75 gives 75 and 99 at 0.5 gives 49.
                                    oldPrice = newBucket.getValue();
                                    int SalePrice = (int)((float)(newBucket.getValue()) * Offer.priceFactor);
                                    newBucket.SetValue(SalePrice);
                                    // A discount also shows the shared sale indicator and sets its
                                    // text to the localized sale title.
                                    SCControlLayer.sharedControlLayer(true).OfferIndicator.gameObject.SetActive(true);
                                    SCControlLayer.sharedControlLayer(true).OfferITextndicator.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.MEGA_SALE_POP_UP_TITLE);
                                    break;
                                }
                            }
                        }
                    }
                    
					// Returning here leaves the sell buckets, versions, visibility and flags
					// unread for this row.
					if( newBucket.getValue() < 0 )
					{
						pSqliteStatus.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
						return;
					}
					
					buyBuckets_.setKeyValue( newBucket.getID(), newBucket );
				}
		}

		string sellBucket = aRowResult.GetString(idx++);
		if (sellBucket != null)
		{
			sellBuckets_ = new ELMapI();
			foreach (string strBucket in sellBucket.Split(new char[]{VGConstants.VG_PARSE_RECORD_SAPERTOR}, StringSplitOptions.RemoveEmptyEntries))
			{
				VGSellBucket newBucket= new VGSellBucket( strBucket );
				
				if( newBucket.getValue() < 0 )
				{
					pSqliteStatus.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
					return;
				}
				
				sellBuckets_.setKeyValue( newBucket.getID(), newBucket );
			}
		}

		minVersion_ = (float)getDoubleVal(aRowResult,idx++, 1.0f);
		// The minimum version is clamped up to 1.0, so a stored 0.5 becomes 1.0.
		if(minVersion_<1.0f)
		    minVersion_=1.0f;

		 maxVersion_ = (float)getDoubleVal(aRowResult, idx++, -1.0f);
		// Any maximum below 1 is stored as -1, so a stored 0.8 becomes -1.
		if(maxVersion_<1)
			maxVersion_=-1;


		// _visible_to may be an integer or text. As an integer, -1 leaves visibleTo_ unchanged, 0
		// sets it to null, and any other value gives a map with just that key.
		if(aRowResult.GetFieldType(idx)== typeof(System.Int64))
		{
			int VisibleTo = -1;
			VisibleTo = aRowResult.GetInt32(idx++);
			if (VisibleTo != -1)
			{
				if (VisibleTo == 0)
				{
					visibleTo_ = null;
				}
				else
				{
					visibleTo_ = new ELMapI();
					ELNull x = new ELNull();
					visibleTo_.setKeyValue( VisibleTo, x);
				}
			}
				
		}
		else
		{
			// As text, the first record is a flag: 0 gives null, and anything else maps the
			// remaining records. Records 1, 4, 7 give keys 4 and 7, and the leading 1 is not
			// stored.
			string VisibleTo = aRowResult.GetString(idx++);
			if (VisibleTo != null)
			{
				string[] vio = VisibleTo.Split(new char[]{VGConstants.VG_PARSE_RECORD_SAPERTOR}, StringSplitOptions.RemoveEmptyEntries);
				int v1 = int.Parse(vio[0]);
				if (v1 == 0)
				{
					visibleTo_ = null;
				}
				else
				{
					visibleTo_ = new ELMapI();
					for (int i = 1; i < vio.Length; ++i)
					{
						v1 = int.Parse(vio[i]);
						ELNull x = new ELNull();				
						visibleTo_.setKeyValue( v1, x);
					}
				}
			}
		}

		// Any value above 0 counts as true. The final column is the level that VGCategory's level
		// queries compare against.
		isNew_ = aRowResult.GetInt32(idx++) > 0 ? true : false;
		isActive_ = aRowResult.GetInt32(idx++) > 0 ? true : false;
		visibleFromLevel_=aRowResult.GetInt32(idx++);
	}
	
	public int getVisibleFromLevel()
	{
		return visibleFromLevel_;
	}

	public float getMinVersion()
	{
		return minVersion_;
	}
	
	public float getMaxVersion()
	{
		return maxVersion_;
	}
	
	public bool isActive()
	{
		return isActive_;
	}
	public int GetOldPrice()
	{
		return oldPrice;
	}
    public DateTime GetOfferTimeLeft()
    {
        return OfferTimeLeft;
    }
	public VGBuyBucket getBuyBucketForCurrency( int currencyType )
	{
		if (buyBuckets_ != null)
		{
			// Buckets are keyed by their own ID, which is looked up as the currency type. The
			// result is null when no buy buckets were parsed or none matches.
			VGBuyBucket bucket = (VGBuyBucket) buyBuckets_.getValueForKey( currencyType );
			if (bucket != null)
			{
				return bucket;
			}
		}
		
		return null;
	}
	public ELMapI getBuyBuckets()
	{
		return buyBuckets_;
	}
	new public static int getQueryColCount()
	{
		// This counts the eight columns appended in getQueryCols, and subclasses start reading at
		// this count.
		return VGObject.getQueryColCount() + 8;
	}
	
	new public static string getQueryCols()
	{
		return VGItem.getQueryCols() +
			",_buy_buckets" +
				",_sell_buckets" +
					",_min_version" +
						",_max_version" +
							",_visible_to" +
								",_is_new" +
								",_is_active" +
								",_visible_from_level";
	}
	
}
