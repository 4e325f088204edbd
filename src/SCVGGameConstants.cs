/*
 * Loads one row of game-wide settings stored as seven JSON text columns, each unescaped and parsed
 * into an ELMap that callers read through the getters. populate reads the columns in the order
 * getQueryCols appends them, starting at VGObject.getQueryColCount. Four of the maps carry a cost
 * key that is checked right after parsing. A negative cost sets the invalid-data code on the
 * shared status and stops populate, so the maps for later columns stay null.
 */
using UnityEngine;
using System.Data;

public class SCVGGameConstants : VGItem {
	private ELMap npcConstants_;
	private ELMap inviteConstants_;
	private ELMap rateUsConstants_;
	
	private ELMap peddlerConstants_;
	private ELMap moleMineConstants_;
	private ELMap DockConstants_;
	private ELMap trainOrderConstants_;
	
	public static new int getQueryColCount() {
		// The seven here matches the seven JSON columns appended in getQueryCols.
		return VGObject.getQueryColCount() + 7;
	}

	public static new string getQueryCols(){
		return VGItem.getQueryCols()
		+",npc_constants,invite_constants,rate_us_constants"
		+",train_order_constants,peddler_constants"
		+",mine_constants,dock_constants";
	}

	public override void populate(ELSqliteDbManager aDbManager,IDataReader aRowResult, 
	                               ELSqliteStatus pSqliteStatus, object aParentRef ,object aCustomObj)
	{
		base.populate(aDbManager,aRowResult,pSqliteStatus,aParentRef,aCustomObj);
		// Reads must keep the column order of getQueryCols, which puts train_order before peddler;
		// the order in which the fields are declared does not matter.
		int aColNum = VGObject.getQueryColCount();
		
		string npcConstants = ELSqliteDbObject.getStringVal(aRowResult, aColNum++, "{}");
		npcConstants = VGUtil.removeEscapeCharactors(npcConstants);
		npcConstants_ = ELJsonUtil.createELMapFromString(npcConstants);

		string inviteConstants = ELSqliteDbObject.getStringVal(aRowResult, aColNum++, "{}");
		inviteConstants = VGUtil.removeEscapeCharactors(inviteConstants);
		inviteConstants_ = ELJsonUtil.createELMapFromString(inviteConstants);
		
		string rateUsConstants = ELSqliteDbObject.getStringVal(aRowResult, aColNum++, "{}");
		rateUsConstants = VGUtil.removeEscapeCharactors(rateUsConstants);
		rateUsConstants_ = ELJsonUtil.createELMapFromString(rateUsConstants);
		
		string trainOrderConstants = ELSqliteDbObject.getStringVal(aRowResult, aColNum++, "{}");
		trainOrderConstants = VGUtil.removeEscapeCharactors(trainOrderConstants);
		trainOrderConstants_ = ELJsonUtil.createELMapFromString(trainOrderConstants);
		
		// A missing key reads as 0 and passes, and a null map skips the check. A negative shortcut
		// cost returns before the peddler, mine and dock columns are read, which leaves those
		// three maps null.
		if (trainOrderConstants_ != null && trainOrderConstants_.getIntValueForKey("train_shortcut_cost", 0) < 0) {
			pSqliteStatus.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
			return;
		}
		
		string peddlerConstants = ELSqliteDbObject.getStringVal(aRowResult, aColNum++, "{}");
		peddlerConstants = VGUtil.removeEscapeCharactors(peddlerConstants);
		peddlerConstants_ = ELJsonUtil.createELMapFromString(peddlerConstants);
		
		if (peddlerConstants_ != null && peddlerConstants_.getIntValueForKey("special_order_cost", 0) < 0) {
			pSqliteStatus.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
			return;
		}
		
		string moleMineConstants = ELSqliteDbObject.getStringVal(aRowResult, aColNum++, "{}");
		moleMineConstants = VGUtil.removeEscapeCharactors(moleMineConstants);
		moleMineConstants_ = ELJsonUtil.createELMapFromString(moleMineConstants);
		
		// The mine and dock maps are both validated on speed_up_cost. For example, a mine map with
		// speed_up_cost -5 fails here, and the dock column is never parsed.
		if (moleMineConstants_ != null && moleMineConstants_.getIntValueForKey("speed_up_cost", 0) < 0) {
			pSqliteStatus.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
			return;
		}
		
		string dockConstants = ELSqliteDbObject.getStringVal(aRowResult, aColNum++, "{}");
		dockConstants = VGUtil.removeEscapeCharactors(dockConstants);
		DockConstants_ = ELJsonUtil.createELMapFromString(dockConstants);
		
		if (DockConstants_ != null && DockConstants_.getIntValueForKey("speed_up_cost", 0) < 0) {
			pSqliteStatus.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
			return;
		}
	}

	public ELMap getNPCConstants(){
		return npcConstants_;
	}
	
	public ELMap getInviteConstants(){
		return inviteConstants_;
	}
	
	public ELMap getRateUsConstants(){
		return rateUsConstants_;
	}

	public ELMap getPeddlerConstants(){
		return peddlerConstants_;
	}
	
	public ELMap getMoleMineConstants(){
		return moleMineConstants_;
	}
	
	public ELMap getDockConstants(){
		return DockConstants_;
	}
	
	public ELMap getTrainOrderConstants(){
		return trainOrderConstants_;
	}
}
