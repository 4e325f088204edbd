/*
 * Runs one fly-to-HUD effect for a reward or a stored item, then updates the matching HUD counter.
 * A caller adds this component to a new GameObject, sets the user values it needs, and calls
 * createBezierStars. That call stores the effect settings, opens the target widget and launches an
 * SCUIStar. bezierEffectCallback later waits three seconds and then dispatches on the stored
 * effect type. Start destroys the whole GameObject five seconds after it runs.
 */
using UnityEngine;
using System.Collections;

public class SCBezierEffectControlLayer : SCLayer
{
     private long userXps_;
     private long totalXps_;
     private long userCoins_;
     private long userBucks_;
     private long reqTotalXps_;
     private int level_;
     private Vector2 startPos_;
     private Vector2 endPos_;
     private kBezierEffectType effectType_;
     /// <summary>
     /// This is the amount the effect carries. For XP it is added to userXps_ when xpStarCallBack
     /// works out level-ups.
     /// </summary>
     private int count_;
     private int index_;
     string imagePath_;
    
	/// <summary>
	/// The object lives five seconds from Start. Unity stops coroutines together with their object,
	/// so a bezierEffectCallback made more than two seconds after Start never reaches its
	/// three-second dispatch.
	/// </summary>
	private void Start(){

		StartCoroutine(destroyObject());
	}

	/// <summary>
	/// XP stars pass 0.5 as the last argument to applyBezierEffect, and every other type passes 0.
	/// </summary>
	private void createStarScheduler(float animInterval, int count, string bezierType){
        SCUIStar star = new SCUIStar(imagePath_, this);
		if (effectType_ == kBezierEffectType.kBezierEffectTypeXp) {
			if(star != null)
				star.applyBezierEffect(effectType_, startPos_, animInterval, count,0.5f);
        }else{
			if(star != null)
				star.applyBezierEffect(effectType_, startPos_, animInterval, count,0.0f);
        }
    }


    /// <summary>
    /// This fills the fields that showDelayedCallback and xpStarCallBack read later and resets
    /// index_. For barn, silo, train-point and event-point types it also opens the barn, silo or
    /// train trophy widget; other types open nothing.
    /// </summary>
    public void createBezierStars(Vector2 startPos, int count, kBezierEffectType effectType, string imgPath, float animInterval = 0f){

        count_ = count;
        startPos_ = startPos;
        effectType_ = effectType;
        imagePath_ = imgPath;
        index_ = 0;

        if (effectType == kBezierEffectType.kBezierEffectTypeBarn) {
            SCControlLayer.sharedControlLayer().showBarn();
        }else if (effectType == kBezierEffectType.kBezierEffectTypeSilo) {
            SCControlLayer.sharedControlLayer().showSilo();
        }else if (effectType == kBezierEffectType.kBezierEffectTypeTrainPoint
                  || effectType == kBezierEffectType.kBezierEffectTypeEventPoint)
        {
            SCControlLayer.sharedControlLayer().showTrainTrophie();
        }

        createStarScheduler(animInterval, count, imgPath);
    }

    IEnumerator destroyObject(){
		yield return new WaitForSeconds(5);
		if(gameObject != null)
			Destroy(gameObject);
	}

	/// <summary>
	/// After three seconds, coin and buck effects refresh their bars from the user model, and XP
	/// runs the level-up calculation before the bubble callback. Barn and silo call their own
	/// callbacks. Train points, event points and train tickets all share trainPointsCallback. Deco
	/// and unlisted types do nothing.
	/// </summary>
	IEnumerator showDelayedCallback(){

		yield return new WaitForSeconds(3);
		switch(effectType_){
		case kBezierEffectType.kBezierEffectTypeCoin:
			coinStarCallBack();
			break;
		case kBezierEffectType.kBezierEffectTypeBuck:
			buckStarCallBack();
			break;
		case kBezierEffectType.kBezierEffectTypeXp:
			xpStarCallBack();
                SCControlLayer.sharedControlLayer().xpCallBackforBubbleEffect();
			break;
		case kBezierEffectType.kBezierEffectTypeBarn:
            SCControlLayer.sharedControlLayer().barnCallback();
			break;
		case kBezierEffectType.kBezierEffectTypeSilo:
            SCControlLayer.sharedControlLayer().siloCallback();
			break;
        case kBezierEffectType.kBezierEffectTypeTrainPoint:
            SCControlLayer.sharedControlLayer().trainPointsCallback();
            break;
        case kBezierEffectType.kBezierEffectTypeEventPoint:
            SCControlLayer.sharedControlLayer().trainPointsCallback();
            break;
        case kBezierEffectType.kBezierEffectTypeTrainTicket:
            SCControlLayer.sharedControlLayer().trainPointsCallback();
            break;

		default:
			break;
		}
	}
	
	public void bezierEffectCallback(){

		StartCoroutine(showDelayedCallback());
	}

    private void xpStarCallBack()
    {
        //--------------------To Level up multiple times-----------------------

        SCUser userModel_ = SCGameState.sharedGameState().getUser();

        int levelLocal = level_;

        bool lvlChange = false;
        bool isMaxLevelAchived = false;
        SCLevelManager levelManager = SCLevelManager.sharedSCLevelManager();
        // The loop carries surplus XP through successive levels. Example: level_ is 5,
        // getRequiredXpsForLevel(5) is 100, (6) is 150, userXps_ is 90 and count_ is 30, so
        // xpCount is 120. The loop raises levelChecked to 6, subtracts 100 to leave 20 and sets
        // requiredXp to 150. It then stops, because 150 is more than 20.
        long requiredXp = levelManager.getRequiredXpsForLevel(levelLocal);

        int levelChecked = levelLocal;
        long xpReq = requiredXp;
        long xpCount = userXps_ + count_;
        // Checking isLevelExist(levelLocal + 1) first means the first pass always finds its level.
        // A later pass whose level is missing sets isMaxLevelAchived and breaks, keeping xpCount
        // and requiredXp from the last existing level.
        if (xpCount >= requiredXp && levelManager.isLevelExist(levelLocal + 1))
        {
            lvlChange = true;
            while (xpReq <= xpCount)
            {
                if (xpCount >= xpReq)
                {
                    levelChecked++;
                    if (levelManager.isLevelExist(levelChecked))
                    {
                        xpReq = levelManager.getRequiredXpsForLevel(levelChecked);
                        xpCount = xpCount - requiredXp;
                        requiredXp = xpReq;
                    }
                    else
                    {
                        isMaxLevelAchived = true;
                        break;
                    }
                }

            }
        }

        // After a level change, the shown level is reread from the user model rather than taken
        // from levelChecked. Outside normal game mode the level-up flag is cleared. levelLocal
        // passes on the level the effect started from.
        level_ = lvlChange ? userModel_.getLevel() : level_;
        if (SCGameState.sharedGameState().getGameMode() != sc_kGameMode.sc_kGameModeNormal)
        {
            lvlChange = false;
        }

        SCControlLayer.sharedControlLayer().updateXpProgressBarWithEffect(xpCount, requiredXp, level_,
        lvlChange && !isMaxLevelAchived, levelLocal);
    }

	
    private void coinStarCallBack() {
        SoundManager.sharedSoundManager().playCoinsCollectEffect();
        
        SCUser userModel_ = SCGameState.sharedGameState().getUser();

        SCControlLayer.sharedControlLayer().updateCoinsBarWithEffect(userModel_.getCoins());
	}
	
    private void buckStarCallBack()
    {
        SCUser userModel_ = SCGameState.sharedGameState().getUser();

        SCControlLayer.sharedControlLayer().updateBucksBarWithEffect(userModel_.getBucks());
	}

    //--------------------Set Get Methods-----------------------

    public void setUserXps(long xps) {
        userXps_ = xps;
    }
                
    public void setTotalXps(long xps) {
        totalXps_ = xps;
    }
    
    public void setRequiredTotalXps(long xps) {
        reqTotalXps_ = xps;
    }
    
    public void setUserLevel(int level) {
        level_ = level;
        // The level is also written to PlayerPrefs, so it outlasts this short-lived object.
        PlayerPrefs.SetInt("UserLevelForReportIssue", level);
    }
    
    public void setUserCoins(long coins) {
        userCoins_ = coins;
    }
    
    public void setUserBucks(long bucks) {
        userBucks_ = bucks;
    }
    
    /// <summary>
    /// Deco stars head for the shop button, and both point types share the trophy position.
    /// Unlisted types fall back to the fixed point (300, 560).
    /// </summary>
    public Vector2 getEndPointForType(kBezierEffectType type) {
		
        switch (type)
        {
            case kBezierEffectType.kBezierEffectTypeCoin:
                return SCControlLayer.sharedControlLayer().getCoinSpritePosition();

            case kBezierEffectType.kBezierEffectTypeBuck:
			return SCControlLayer.sharedControlLayer().getGemSpritePosition();

            case kBezierEffectType.kBezierEffectTypeXp:
			return SCControlLayer.sharedControlLayer().getStarSpritePosition();

            case kBezierEffectType.kBezierEffectTypeBarn:
                return SCControlLayer.sharedControlLayer().getBarnSpritePosition();

            case kBezierEffectType.kBezierEffectTypeSilo:
                return SCControlLayer.sharedControlLayer().getSiloSpritePosition();

            case kBezierEffectType.kBezierEffectTypeDeco:
                return SCControlLayer.sharedControlLayer().getShopButtonPosition();

            case kBezierEffectType.kBezierEffectTypeTrainPoint:
                return SCControlLayer.sharedControlLayer().getTrainTrophiePosition();

            case kBezierEffectType.kBezierEffectTypeEventPoint:
                return SCControlLayer.sharedControlLayer().getTrainTrophiePosition();

            case kBezierEffectType.kBezierEffectTypeTrainTicket:
                return SCControlLayer.sharedControlLayer().getTicketSpritePosition();

            default:
                return new Vector2(300, 560);
        }
    }
    
    private void setCount(int count) {
        count_ = count;
    }
    
    private int getCount() {
        return count_;
    }
}
