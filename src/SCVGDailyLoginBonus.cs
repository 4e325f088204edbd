/*
 * Loads one daily login bonus row. populate first lets the base class fill its columns, then reads
 * the columns that getQueryCols appends, in that same order, starting at the index
 * VGObject.getQueryColCount returns. Integer columns hold play, item count, probability and coin
 * settings, and two real columns bound a random coin range. Two JSON text columns are unescaped
 * and parsed into arrays of gem amounts and premium costs. A negative premium cost marks the row
 * invalid through the shared status object, and the getters return what populate stored.
 */
using UnityEngine;
using System.Data;

public class SCVGDailyLoginBonus : VGItem {
	/// <summary>
	/// Parsed from the gems_amount JSON text, using the "[]" default passed to getStringVal when
	/// the column has no value.
	/// </summary>
	private ELArray gemsAmountAtLevel_;
	
	private ELArray premiumCostList_;
	
	private int premiumPlays_;
	
	private int goodsItemsCount_;
	
	private int gemsItemsCount_;
	
	private int toolsItemsCount_;
	
	private int expItemsCount_;
	
	private int coinssItemsCount_;

	private int goodsItemsProb_;
	
	private int gemsItemsProb_;
	
	private int toolsItemsProb_;
	
	private int expItemsProb_;
	
	private int coinssItemsProb_;

	private int coinsBaseAmount_;
	
	private double coinsRandMinAmount_;
	
	private double coinsRandMaxAmount_;

	public static new int getQueryColCount() {
		return VGObject.getQueryColCount() + 3;
	}
	
	public static new string getQueryCols(){
		return VGItem.getQueryCols()
			+",premium_plays_day,number_of_goods_items"
			+",number_of_tools_items,number_of_expansion_items"
			+",number_of_gems_items,number_of_coins_items"
			+",prob_goods,prob_tools"
			+",prob_expansions,prob_gems,prob_coins"
			+",coin_base_amount,coin_rand_min,coin_rand_max"
			+",gems_amount,premium_cost_list";
	}

	public override void populate(ELSqliteDbManager aDbManager,IDataReader aRowResult, 
	                               ELSqliteStatus pSqliteStatus, object aParentRef ,object aCustomObj)
	{
		base.populate(aDbManager,aRowResult,pSqliteStatus,aParentRef,aCustomObj);
		// Reading starts here and each read advances the index by one, so the reads must keep the
		// exact order of the names in getQueryCols; swapping two lines shifts every later value
		// without any error.
		int aColNum = VGObject.getQueryColCount();
		
		premiumPlays_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		goodsItemsCount_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		toolsItemsCount_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		expItemsCount_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		gemsItemsCount_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		coinssItemsCount_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		goodsItemsProb_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		toolsItemsProb_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		expItemsProb_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		gemsItemsProb_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		coinssItemsProb_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		coinsBaseAmount_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		coinsRandMinAmount_ = ELSqliteDbObject.getDoubleVal(aRowResult, aColNum++, 0);
		coinsRandMaxAmount_ = ELSqliteDbObject.getDoubleVal(aRowResult, aColNum++, 0);
		
		string tempGemsArray = ELSqliteDbObject.getStringVal(aRowResult, aColNum++, "[]");
		tempGemsArray = VGUtil.removeEscapeCharactors(tempGemsArray);
		gemsAmountAtLevel_ = ELJsonUtil.createELArrayFromString(tempGemsArray);
		
		string tempCostArray = ELSqliteDbObject.getStringVal(aRowResult, aColNum++, "[]");
		tempCostArray = VGUtil.removeEscapeCharactors(tempCostArray);
		premiumCostList_ = ELJsonUtil.createELArrayFromString(tempCostArray);
		// Every parsed cost is checked, and an empty array skips the loop and leaves the row
		// valid. For costs [5, 0, -2], indices 0 and 1 pass, and index 2 sets the invalid-data
		// status and returns.
		int count = premiumCostList_.count();
		
		for(int i = 0;i < count;i++){
			if(premiumCostList_.getIntValueAtIndex(i, 0) < 0){
				pSqliteStatus.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
				return;
			}
		}
	}
	
	public int getGoodsItemsCount(){
		return goodsItemsCount_;
	}

	public int getToolsItemsCount(){
		return toolsItemsCount_;
	}

	public int getExpansionItemsCount(){
		return expItemsCount_;
	}

	public int getGoodsItemsProb(){
		return goodsItemsProb_;
	}

	public int getToolsItemsProb(){
		return toolsItemsProb_;
	}

	public int getExpansionItemsProb(){
		return expItemsProb_;
	}

	public int getGemsItemsProb(){
		return gemsItemsProb_;
	}

	public int getCoinsItemsProb(){
		return coinssItemsProb_;
	}

	public ELArray getGemsAmountAtLevel(){
		return gemsAmountAtLevel_;
	}

	public int getCoinsBaseAmount(){
		return coinsBaseAmount_;
	}

	public double getCoinsMinRand(){
		return coinsRandMinAmount_;
	}
	
	public double getCoinsMaxRand(){
		return coinsRandMaxAmount_;
	}
}
