/*
 * Holds redeem-code rewards and news panel content loaded from server data. Reward records are
 * indexed by reward code. checkAndRewardUserWithCode rejects codes already recorded in user stats;
 * awardUserWithId then looks the code up, grants its currencies through addModelToUserState and
 * reports the outcome to the stored delegate. For news, populateNewsPanelData records the server
 * version and raises a notification flag when it differs from the version saved under "newsV".
 * updateNotificationStatus saves that version and clears the flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCNewsPanelManager
{
    /// <summary>
    /// Set by checkAndRewardUserWithCode and reused by awardUserWithId to report the result.
    /// </summary>
    private OperationStatusDelegate _delegate;
    ELMap userRewardsMap;
    /// <summary>
    /// Latest news version from the server, compared with the stored "newsV" value.
    /// </summary>
    private int version;
    private int likeStatus;
    private bool isListUpdated;
    private bool isLikeStarted;
    ELArray newsModels;
    private bool showNotification;
    ELArray communityModels;

    void Start()
    {

    }


    /// <summary>
    /// Writes the current version only when it differs from the stored one, which marks the news as
    /// seen.
    /// </summary>
    private void updateVersionNumber()
    {
        int _verison = ELUserDefaults.sharedInstance ().getIntValue ("newsV", 0);
        if (version != _verison)
        {
            ELUserDefaults.sharedInstance ().setIntValue ("newsV", version);
            SC.Log ("SCNewsPanelManager.updatedVersionNumber");
        }

    }

    public void updateNotificationStatus()
    {
        updateVersionNumber();
        showNotification = false;
        SCControlLayer.sharedControlLayer().showNotificationIcons();
    }


    #region UserDate

    /// <summary>
    /// A null or empty array leaves the map as it was, possibly still null. Records are parsed in
    /// the language saved under currentLangCode, and records that fail to populate are skipped.
    /// </summary>
    public void populateUserRewardsData(ELArray pArray)
    {
        if (pArray != null && pArray.count() > 0)
        {
            if (userRewardsMap == null)
            {
                userRewardsMap = new ELMap();
            }
            int _rewardsCount = pArray.count();
            string langString = VGUtil.getLanguageStringFromCode((kVGLangugaeCode)UnityEngine.PlayerPrefs.GetInt("currentLangCode", -1));

            for (int i = 0; i < _rewardsCount; i++)
            {
                ELMap rewardMap = pArray.getValueAtIndex(i) as ELMap;
                SCUserRewardModel rewardModel = new SCUserRewardModel();
                if (rewardModel.populate(rewardMap, langString))
                {
                    userRewardsMap.setKeyValue(rewardModel.getRewardCode(), rewardModel);
                }
            }
        }
    }


    /// <summary>
    /// The redeemed check runs first, so a repeated code fails even when no reward data is loaded;
    /// with no reward map the invalid-code text goes to OnOperationSuccess.
    /// </summary>
    public void checkAndRewardUserWithCode(OperationStatusDelegate del, string code)
    {
        _delegate = del;
        if (SCGameState.sharedGameState().getUserStats().isRewardedAlready(code))
        {
            _delegate.OnOperationFailed (ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEYTEXT_AVAILED_CODE));
            return;
        }
        if (userRewardsMap != null)
        {
            awardUserWithId(code);
        }
        else
        {
            _delegate.OnOperationSuccess(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEYTEXT_INVALID_CODE));
        }
    }

    /// <summary>
    /// Expects userRewardsMap to be non-null, which checkAndRewardUserWithCode ensures before
    /// calling it. A null delegate still lets the grant happen, just without a report.
    /// </summary>
    public void awardUserWithId(string pId)
    {
        SCUserRewardModel rewardModel = (SCUserRewardModel)userRewardsMap.getValueForKey(pId);
        if(rewardModel != null)
        {
            addModelToUserState(rewardModel);
            SCControlLayer.sharedControlLayer().updatePlayerHud(0.1f);
            if(_delegate != null)
            {
                _delegate.OnOperationSuccess(rewardModel.getDescription());
            }
        }
        else
        {
            if(_delegate != null)
            {
                _delegate.OnOperationFailed(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEYTEXT_WRONG_CODE));
            }
        }
    }


    public void addModelToUserState(SCUserRewardModel pModel)
    {
        Dictionary<string,long> excecurrencymap = new Dictionary<string, long>();
        // Posting is paused around all the grants and resumed only after the code is recorded.
        SCGameState.sharedGameState().stopPosting();
        SCMainController _mainController = SCMainController.sharedMainController();

        // Each reward type is granted only when its count is positive; the four ticket kinds share
        // one item type and differ only in the last tag passed.
        int _currencValue = pModel.getGemCount();
        if(_currencValue > 0)
        {
            _mainController.updateAndLogCurrency("",_currencValue, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "CODEREWARD", "");
            excecurrencymap.Add(kGPremiumItemType.kItemGem.ToString(),(long)_currencValue);
        }
        _currencValue = pModel.getCoinCount();
        if (_currencValue > 0)
        {
            _mainController.updateAndLogCurrency("",_currencValue, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "CODEREWARD", "");
            excecurrencymap.Add(kGPremiumItemType.kItemCoin.ToString(),(long)_currencValue);
        }
        _currencValue = pModel.getRedTicketCount();
        if (_currencValue > 0)
        {
            _mainController.updateAndLogCurrency("Redeem PopUp", _currencValue, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemTickets, "CODEREWARD", "2_11_1");
        }
        _currencValue = pModel.getBlueTicketCount();
        if (_currencValue > 0)
        {
            _mainController.updateAndLogCurrency("Redeem PopUp", _currencValue, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemTickets, "CODEREWARD", "2_11_3");
        }
        _currencValue = pModel.getGreenTicketCount();
        if (_currencValue > 0)
        {
            _mainController.updateAndLogCurrency("Redeem PopUp", _currencValue, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemTickets, "CODEREWARD", "2_11_2");
        }
        _currencValue = pModel.getYellowTicketCount ();
        if (_currencValue > 0)
        {
            _mainController.updateAndLogCurrency("Redeem PopUp", _currencValue, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemTickets, "CODEREWARD", "2_11_4");
        }
        excecurrencymap.Add (pModel.getRewardCode(),(long)(-1));

        // Records the code in user stats, the same object checkAndRewardUserWithCode queries
        // through isRewardedAlready.
        SCGameState.sharedGameState().getUserStats().updateRewardMap(pModel.getRewardCode());
		SCGameState.sharedGameState().resumePosting();
    }

	#endregion

    #region News Data
    private void setNotificationStatus()
    {
        int _localVersion = ELUserDefaults.sharedInstance().getIntValue("newsV", 0);

        // Example: server version 5 with stored 4 sets the flag; once updateNotificationStatus
        // stores 5, the next check clears it.
        this.showNotification = version == _localVersion ? false : true;
    }


    public void populateNewsPanelData(ELMap pMap, int pVer)
    {
        // The version and the flag are updated even when pMap is null or empty.
        version = pVer;
        setNotificationStatus();
        if (pMap != null && pMap.count() > 0)
        {
            if (newsModels == null)
            {
                newsModels = new ELArray();
            }
            // Only one model is kept: the list is cleared and refilled from pMap, and a model that
            // fails to populate leaves it empty.
            newsModels.emptyVector();

            SCNewsPanelModel newsModel = new SCNewsPanelModel();
            if (newsModel.populate(pMap))
            {
                newsModels.addValue(newsModel);
            }
        }
    }
    #endregion
}
