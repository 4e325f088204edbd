/*
 * Adds processing time, speed-up price, output count, order rewards and train order data to the
 * storage-operation product, read from seven extra columns after the parent's. populate depends on
 * getQueryCols listing those columns in the same order as the reads, and getQueryColCount reports
 * their number so subclasses can find their own columns. getPath maps a few keys to controller
 * resource paths.
 */
using System;
using System.Data;
using System.Text;

public class SCVGOperationProduct : SCVGStorageOperationProduct
{
	int processing_time_;
	int speedup_currency_type_;
int speedup_cost_;
int output_count_;
			
	public override int getProcessingTime()
	{
		return processing_time_;
	}


	public int getOutputCount()
	{
		return output_count_;
	}



	public int getSpeedUpCost()
	{
		return speedup_cost_;
	}

	/**
	 * @return the order_reward_coins_
	 */
	public override int getOrderRewardCoins() {
		return orderRewardCoins_;
	}


	/**
	 * @return the order_reward_xps_
	 */
	public override int getOrderRewardXps() {
		return orderRewardXps_;
	}

	public int getSpeedUpCurrencyType()
	{
		return speedup_currency_type_;
	}
	
	public override void populate( ELSqliteDbManager aDbManager, IDataReader aRowResult,ELSqliteStatus pSqliteStatus,object aParentRef,object aCustomObj)
	{
		base.populate (aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);
		int index=SCVGStorageOperationProduct.getQueryColCount();
		processing_time_=getIntVal (aRowResult, index++, (int) (0));
		
		string speedUpCost;
		// The index advances even for a null cell, keeping later reads aligned; a null becomes
		// empty and leaves currency type and cost at 0.
		if(!aRowResult.IsDBNull(index++))
		{
			speedUpCost=aRowResult.GetString(index-1);
		}
		else
		{
			speedUpCost="";
		}
		
		if(!string.IsNullOrEmpty(speedUpCost))
		{
			// Only the first record is used, and its first two fields become the currency type and
			// the cost.
			string[] args1=speedUpCost.Split(new char[]{VGConstants.VG_PARSE_RECORD_SAPERTOR}, StringSplitOptions.RemoveEmptyEntries)[0].Split(new char[]{VGConstants.VG_PARSE_FIELD_SEPERATOR}, StringSplitOptions.RemoveEmptyEntries);
			speedup_currency_type_=( VGUtil.getIntField(args1[0]));
			speedup_cost_=VGUtil.getIntField(args1[1]);
			
			// A negative cost flags the row as invalid and returns before output count, rewards
			// and train order fields are read.
			if(speedup_cost_<0)
			{
				pSqliteStatus.statusCode=kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
				return;
			}
		}
		output_count_= getIntVal  (aRowResult, index++, (int) 0);
		orderRewardXps_= getIntVal  (aRowResult, index++, (int) 0);
		orderRewardCoins_= getIntVal  (aRowResult, index++, (int) 0);
		
		trainOrderCarType_ = getIntVal  (aRowResult, index++, (int) 0);
		trainOrderGroup_ = getStringVal  (aRowResult, index++, (string ) "");
	}
	
	public static new string getQueryCols()
	{
		return SCVGStorageOperationProduct.getQueryCols()+",processing_time,speedup_cost,output_count,order_reward_xp_,order_reward_coins_,train_order_car_type_,train_order_group_";
	}
	
	public static new int getQueryColCount()
	{
		// 7 counts the columns added in getQueryCols, so both must change together.
		return SCVGStorageOperationProduct.getQueryColCount()+7;
	}


	
	public override string getPath(string key)
	{
		// Keys outside the six listed fall back to Controller/1, the same path as 3_2_1.
		switch(key)
		{
		case "3_2_1":
			return 	 "Controller/1";
		case "3_2_2":
			return "Controller/2";
		case "3_2_3":
			return "Controller/3";
		case "3_2_4":
			return "Controller/4";
		case "3_2_5":
			return "Controller/5";
		case "3_2_6":
			return "Controller/6";
		default:
			return "Controller/1";
		}
	}

	public SCVGOperationProduct():base()
	{
	}
}
