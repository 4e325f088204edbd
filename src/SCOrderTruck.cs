/*
 * Runs the one order truck on the farm map. It creates the truck from a prefab, parks it at the
 * shop grid point, drives it shop → turn point → end point when an order ships, and drives it back
 * carrying the reward. Each leg is a LeanTween move whose completion callback starts the next leg,
 * and each leg sets a kTruckStates value that is also sent to the Animator. Usability is tracked
 * in isTruckAvailable_ and in the coins and XP held by the truck model. A PlayerPrefs key lets
 * resetTruckPosition restore the right leg after a reload. Taps act only while the truck is idle,
 * either collecting the reward or opening the orders popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BitBenderGames;

public class SCOrderTruck : SCLayer
{
  /// <summary>
  /// setAnimatorState casts each state to int and sends it as the Animator "status" value, so
  /// renumbering a member changes which animation plays. kSCTruckNotPresent is only read by
  /// resetTruckPosition, which parks the truck at the end point.
  /// </summary>
  public enum kTruckStates
  {
    kSCTruckDefault        =  0,
    kSCTruckDeliverB4Turn  =  1,
    kSCTruckDeliverTurn    =  2,
    kSCTruckDeliverAfterTurn  =  3,
    kSCTruckReturnB4Turn   =  4,
    kSCTruckReturnTurn    =  5,
    kSCTruckReturnAfterTurn    =  6,
    kSCTruckTutorialB4Turn =  7,
    kSCTruckTutorialTurn =  8,
    kSCTruckTutorialAfterTurn =  9,
    kSCTruckNotPresent =  25,
    kSCTruckReturnWithRewardIdle = 12,
    
  }
  /// <summary>
  /// Cargo visuals shown per state through setArrayVisibleTo: boxes on the outbound legs, coin
  /// sacks on the return legs.
  /// </summary>
  [SerializeField] private GameObject [] boxes_;
  [SerializeField] private GameObject mainNode_;
  [SerializeField] private GameObject [] coinsSacks;
  /// <summary>
  /// Its world-space bounds are the tap hit area tested in handleSingleTouchEvent.
  /// </summary>
  [SerializeField] private SpriteRenderer contentNode_;
  
  /// <summary>
  /// The root GameObject created in initTruck. resetTruckPosition places it through localPosition,
  /// while the tweens move this component's gameObject.
  /// </summary>
  private GameObject orderTruck;
  /// <summary>
  /// Created on first use by sharedInstance() and never replaced after that.
  /// </summary>
  private static SCOrderTruck sharedInstance_;
  
  /// <summary>
  /// World positions converted from the grid points in initilise; the truck moves between these
  /// three positions.
  /// </summary>
  private Vector2 shopPosition;
  private Vector2 endPointPosition;
  private Vector2 turnPositionGoing;
  
  private GridPoint gridEndPoint;
  private GridPoint gridTurnPoint;
  private GridPoint gridDefaultPoint;
  
  /// <summary>
  /// Used only as camera focus targets during the tutorial arrival, not as points on the truck's
  /// path.
  /// </summary>
  private GridPoint gridEndPointforTruckFocus_Tutorial;
  private GridPoint gridTurnPointforTruckFocus_Tutorial;
  private GridPoint gridDefaultPointforTruckFocus_Tutorial;
  
  private bool isTutorialOn_;
  private bool isTruckAvailable_;
  private kTruckStates truckState_;
  private Image parentNode_;
  private SCOrdersModel order_;
  
  /// <summary>
  /// Leg durations in seconds. Departure takes 4.2 s shop→turn and 4.5 s turn→end, and the return
  /// takes 4.5 s end→turn and 4.2 s turn→shop, so each road segment takes the same time in both
  /// directions.
  /// </summary>
  private float timeToTakeTurn = 0.3f;
  private float timeTurnToEndPoint = 4.5f;
  private float timeHomeToTurnPoint = 4.2f; // increasing or decreasing by .1 increases or decreasing speed slightly
  private SCOrdersTruckModel truckModel_;
  private SCFarmStatsManager farmStatsManager_;
  
  /// <summary>
  /// Sets up the fixed route points and their world positions, then reads the persisted truck
  /// order. A reward still waiting to be claimed, for example coins 0 and xps 5, makes the truck
  /// unavailable; if there is no reward or no model, the truck starts available.
  /// </summary>
  private void  initilise()
  {
    gridEndPointforTruckFocus_Tutorial = new GridPoint(69,65);
    gridTurnPointforTruckFocus_Tutorial = new GridPoint(68,24);
    gridDefaultPointforTruckFocus_Tutorial = new GridPoint(42,31);
    
    gridEndPoint = new GridPoint(68,95);
    
    gridTurnPoint = new GridPoint(68,24);
    gridDefaultPoint = new GridPoint(40,24);
    
    endPointPosition = SCSettings.GetPositionAtGridPoint(gridEndPoint);
    shopPosition = SCSettings.GetPositionAtGridPoint(gridDefaultPoint);
    turnPositionGoing = SCSettings.GetPositionAtGridPoint(gridTurnPoint);
    truckModel_ = SCGameState.sharedGameState(true).getTruckOrderManager().getTruckOrder();
    
    if(truckModel_!= null &&( truckModel_.getCoins() >0 || truckModel_.getXPs() >0))
    {
      
      isTruckAvailable_ = false;
      SC.Log("SCOrderTruck::SCOrderTruck() : coins: "+truckModel_.getCoins()+ " xps: " + truckModel_.getXPs());
    }else{
      isTruckAvailable_ = true;
    }
    
    isTutorialOn_ = false;
  }
  /// <summary>
  /// initilise has to run before the position is set, because it is what computes shopPosition.
  /// </summary>
  private static SCOrderTruck initTruck()
  {
    GameObject truck = Instantiate(SCMainController.sharedMainController(true).orderTruckPrefab);
    sharedInstance_  = truck.GetComponent<SCOrderTruck>();
    if(sharedInstance_.orderTruck != null)
    {
      sharedInstance_.orderTruck = null;
    }
    sharedInstance_.orderTruck = truck;
    sharedInstance_.initilise();
    sharedInstance_.orderTruck.transform.localPosition = new Vector3(sharedInstance_.shopPosition.x, sharedInstance_.shopPosition.y,0);
    
    return sharedInstance_;
  }
  /// <summary>
  /// A waiting reward takes priority and returns early, so the tap sound at the end is skipped.
  /// Otherwise orders are added to the map cell, and the orders popup is shown only if the popup
  /// manager accepts it; the board is then refreshed and the attribute window closed.
  /// </summary>
  private void truckPressed()
  {
    if(truckModel_ != null)
    {
      int xps = truckModel_.getXPs();
      if (truckModel_.getCoins() > 0 ||  xps >0)
      {
        
        collectOrderReward();
        return;
      }
    }
    //show new window
    ELMap cell = SCGameState.sharedGameState(true).getTruckOrderManager().getFilledPosMapR();
    
    SCGameState.sharedGameState(true).getTruckOrderManager().addOrderToMapIfAvailable(cell);
    SCPopUpManager pManager = SCGameState.sharedGameState(true).getPopUpManager();
    if(pManager.canAdd())
    {
      SCOrdersPopup popUp = SCOrdersPopup.sharedOrderPopup(true);
      if(pManager.canAdd())
      {
        pManager.addAndShowPopUp(popUp);
        SCGameState.sharedGameState(true).getTruckOrderManager().updateOrdersBoard();
        
        SCMainController.sharedMainController(true).removeAttributeWindow(false);
      }
      
    }
    SoundManager.sharedSoundManager(true).playButtonTapMusic();
  }
  void setArrayVisibleTo(GameObject [] pArray, bool visibleTo)
  {
  }
  /// <summary>
  /// Stores the state so handleSingleTouchEvent can filter taps, then drives the Animator. Only the
  /// default and tutorial after-turn states make the truck available again. The two turn states
  /// leave the cargo visuals as they were.
  /// </summary>
  void setTruckStateTo(kTruckStates state)
  {
    truckState_ = state;
    setAnimatorState ((int)state);
    
    switch(state)
    {
      case kTruckStates.kSCTruckDefault:
      {
        isTruckAvailable_ = true;
        setArrayVisibleTo(coinsSacks,false);
        setArrayVisibleTo(boxes_, false);
        break;
      }
      case kTruckStates.kSCTruckTutorialB4Turn:
      case kTruckStates.kSCTruckTutorialTurn:
      {
        setArrayVisibleTo(coinsSacks,false);
        setArrayVisibleTo(boxes_, false);
        break;
      }
      case kTruckStates.kSCTruckTutorialAfterTurn:
      {
        isTruckAvailable_ = true;
        setArrayVisibleTo(coinsSacks,false);
        setArrayVisibleTo(boxes_, false);
        break;
      }
      case kTruckStates.kSCTruckDeliverB4Turn:
      case kTruckStates.kSCTruckDeliverAfterTurn:
      {
        setArrayVisibleTo(coinsSacks,false);
        setArrayVisibleTo(boxes_, true);
        break;
      }
      case kTruckStates.kSCTruckDeliverTurn:
      {
        break;
      }
      case kTruckStates.kSCTruckReturnB4Turn:
      case kTruckStates.kSCTruckReturnAfterTurn:
      {
        setArrayVisibleTo(coinsSacks,true);
        setArrayVisibleTo(boxes_, false);
        break;
      }
      case kTruckStates.kSCTruckReturnTurn:
      {
        break;
      }
      default:
        break;
    }
  }
  /// <summary>
  /// The Animator is looked up on every call and gets the state through the integer parameter
  /// "status".
  /// </summary>
  void setAnimatorState(int state)
  {
    Animator anim = GetComponent<Animator>();
    anim.SetInteger("status", (int)state);
  }
  public static  SCOrderTruck sharedInstance()
  {
    
    if(sharedInstance_ == null)
    {
      sharedInstance_ = initTruck();
    }
    return sharedInstance_;
  }
  /// <summary>
  /// Does nothing while the truck is unavailable. Otherwise it rereads the model, and a reward of
  /// coins or XP is granted inside a stopPosting/resumePosting pair: coins are logged as
  /// "TRUCKORDER", XP is shown at the shop, the tutorial collect step is marked, stars fly out, the
  /// model is zeroed and the zero reward is posted. The default state is set even when there was no
  /// reward.
  /// </summary>
  public void collectOrderReward()
  {
    {
      if(isTruckAvailable_)
      {
        truckModel_ = SCGameState.sharedGameState(true).getTruckOrderManager().getTruckOrder();
        
        if(truckModel_ != null)
        {
          int xps = truckModel_.getXPs();
          int coins = truckModel_.getCoins();
          SC.Log("SCOrderTruck::collectOrderReward() coins: "+coins+ " xps :"+xps);
          
          if (coins>0 ||  xps >0)
          {
            SoundManager.sharedSoundManager(true).playTruckCollectEffect();
            SCGameState.sharedGameState(true).stopPosting();
            
            SCMainController.sharedMainController(true).updateAndLogCurrency(
              "",
              coins,
              kGArithmaticOperationType.kGArithmaticAdd,
              kGPremiumItemType.kItemCoin,
              "TRUCKORDER",
              "");
            
            
            SCLevelController.sharedSCLevelController(true).updateExperienceLevel(xps , (Vector3)shopPosition);
            
            SCTutorialManager tManager =  SCGameState.sharedGameState(true).getTutorialManager();
            if (!tManager.isDone(kTutorialStep.kTutorialTruckCollectAction))
            {
              tManager.setDone(kTutorialStep.kTutorialTruckCollectAction, 0.5f);
            }
            
            
            SCBezierEffectControlLayer starControl  = new GameObject().AddComponent<SCBezierEffectControlLayer>();
            starControl.createBezierStars(shopPosition, coins, kBezierEffectType.kBezierEffectTypeCoin, "Common/coin_icon", 0.0f);
            
            truckModel_.setXPs(0);
            truckModel_.setCoins(0);
            
            
            SCGameState.sharedGameState(true).getTruckOrderManager().postDeliveredOrderToServer(0, 0, "1");
            SCGameState.sharedGameState(true).resumePosting();
          }
        }
        setTruckStateTo(kTruckStates.kSCTruckDefault);
        
      }
    }
  }
  
  /// <summary>
  /// Tutorial arrival. It locks camera input, pans to the end point over 2 s and waits 4 s. The
  /// truck then drives to the turn point while the camera leads with a 5.5 s transition
  /// (timeTurnToEndPoint + 1), turns, and drives to the shop, where input is handed back.
  /// </summary>
  IEnumerator startTruckArrvialTutorial()
  {
    
    MobileTouchCamera.Instance.setTruckTutorialMode(true);
    
    CCLayerPanZoom.getSharedPanZoom().resetTouchState(true);
    
    
    FocusCameraOnItem.Instance.TransitionDuration = 2;
    SCAttributeWindow.Instance.RemoveAttributeWindow();
    FocusCameraOnItem.Instance.FocusCameraOnTarget(SCSettings.GetPositionAtGridPoint(gridEndPointforTruckFocus_Tutorial));
    yield return new WaitForSeconds(4);
    
    setTruckStateTo(kTruckStates.kSCTruckTutorialB4Turn);
    
    
    FocusCameraOnItem.Instance.TransitionDuration = timeTurnToEndPoint+1;
    FocusCameraOnItem.Instance.FocusCameraOnTarget(SCSettings.GetPositionAtGridPoint(gridTurnPointforTruckFocus_Tutorial));
    
    LeanTween.move(gameObject, turnPositionGoing, timeTurnToEndPoint).setOnComplete(
      delegate () { 
        setTruckStateTo(kTruckStates.kSCTruckTutorialTurn);
        
        FocusCameraOnItem.Instance.TransitionDuration = timeTurnToEndPoint;
        FocusCameraOnItem.Instance.FocusCameraOnTarget(SCSettings.GetPositionAtGridPoint(gridDefaultPointforTruckFocus_Tutorial));
        
        // The truck is already at turnPositionGoing, so this move only acts as a 0.3 s timer while
        // the turn animation plays.
        LeanTween.move(gameObject, turnPositionGoing, timeToTakeTurn).setOnComplete(
          delegate () 
        { 
          SoundManager.sharedSoundManager(true).playTruckEngineEffect();
          setTruckStateTo(kTruckStates.kSCTruckTutorialAfterTurn);
          LeanTween.move(gameObject, shopPosition, timeHomeToTurnPoint ).setOnComplete(
            delegate () 
          { 
            setTruckStateTo(kTruckStates.kSCTruckDefault);
            
            isTruckAvailable_ = true; //truck comes at shop then he is available.
            
            // The return legs in this class store 11 here; any value other than 10 sends
            // resetTruckPosition down the at-shop branch instead of replaying the return.
            PlayerPrefs.SetInt("truck_reached_orders_board",11);
            PlayerPrefs.Save();
            
            SCTutorialManager tManager =  SCGameState.sharedGameState(true).getTutorialManager();
            if (!tManager.isDone(kTutorialStep.kTutorialTruckArrivalStart))
            {
              tManager.setDone(kTutorialStep.kTutorialTruckArrivalStart, 2f);
            }
            
            SoundManager.sharedSoundManager(true).playTruckSingleHornEffect();
            SoundManager.sharedSoundManager(true).playTruckEngineEffect();
            
            // Undoes the camera and touch lock set at the start of the coroutine. This happens
            // only after the last leg finishes.
            MobileTouchCamera.Instance.setTruckTutorialMode(false);
            
            CCLayerPanZoom.getSharedPanZoom().resetTouchState(false);
            
            
          });
          
        });
      });
  }
  
  /// <summary>
  /// Return trip after a delivery. After a 4 s pause it runs the same three legs as the tutorial
  /// arrival, but with no camera moves and with the coin sacks shown. It ends in the reward-idle
  /// state so that a tap collects.
  /// </summary>
  IEnumerator startTruckArrvialWithReward()
  {
    
    yield return new WaitForSeconds(4);
    
    setTruckStateTo(kTruckStates.kSCTruckReturnB4Turn);
    
    LeanTween.move(gameObject, turnPositionGoing, timeTurnToEndPoint).setOnComplete(
      delegate () { 
        setTruckStateTo(kTruckStates.kSCTruckReturnTurn);
        
        LeanTween.move(gameObject, turnPositionGoing, timeToTakeTurn).setOnComplete(
          delegate () 
        { 
          SoundManager.sharedSoundManager(true).playTruckEngineEffect();
          setTruckStateTo(kTruckStates.kSCTruckReturnAfterTurn);
          LeanTween.move(gameObject, shopPosition, timeHomeToTurnPoint ).setOnComplete(
            delegate () 
          { 
            setTruckStateTo(kTruckStates.kSCTruckReturnWithRewardIdle);
            
            SCTutorialManager tManager =  SCGameState.sharedGameState(true).getTutorialManager();
            
            bool isTruckArrivalDone = tManager.isDone(kTutorialStep.kTutorialTruckArrivalStart);
            bool isItemCollectDone = tManager.isDone(kTutorialStep.kTutorialTruckCollectAction);
            
            if (isTruckArrivalDone && !isItemCollectDone)//  done but item not clicked yet
            {
              // The ship note is embedded only once, but the return-wait step is marked on every
              // return that matches the check above.
              if (!tManager.isDone(kTutorialStep.kTutorialOrderShipNote))
              {
                tManager.embedTutorialBit(kTutorialStep.kTutorialOrderShipNote);
              }
              
              tManager.setDone(kTutorialStep.kTutorialTruckReturnWaitAction,2f);
            }
            
            // Made available only now, so collectOrderReward cannot run while the truck is still
            // moving.
            isTruckAvailable_ = true;
            
            PlayerPrefs.SetInt("truck_reached_orders_board",11);
            PlayerPrefs.Save();
            
            SoundManager.sharedSoundManager(true).playTruckSingleHornEffect();
            SoundManager.sharedSoundManager(true).playTruckEngineEffect();
            
          });
          
        });
      });
  }
  
  public Vector2 getTruckPosition()
  {
    return (Vector2)this.transform.position;
  }
  public GridPoint  getTruckStopPoint()
  {
    return new GridPoint(1,1);
  }
  public void  setParentNode(Image node)
  {
    
  }
  public void  setTouchable(bool touchable)
  {
  }
  /// <summary>
  /// Writes 11 before the truck leaves, so a resetTruckPosition with the truck unavailable takes
  /// the at-shop branch, not the return animation. Availability drops at once, and a new stats
  /// manager posts the delivery before the departure coroutine starts.
  /// </summary>
  public void deliverOrder(float startTime)
  {
    SC.Log("SCOrderTruck::deliverOrder() called");
    PlayerPrefs.SetInt("truck_reached_orders_board",11);
    PlayerPrefs.Save();
    
    truckModel_ = SCGameState.sharedGameState(true).getTruckOrderManager().getTruckOrder();
    
    
    
    isTruckAvailable_ = false;
    SoundManager.sharedSoundManager(true).playTruckDoubleHornEffect();
    SoundManager.sharedSoundManager(true).playTruckDepartureEffect();
    if (farmStatsManager_ != null)
    {
      farmStatsManager_ = null;
    }
    farmStatsManager_ = new SCFarmStatsManager();
    
    farmStatsManager_.postTruckDeliveryToServer();
    StartCoroutine(startTruckDeparture(startTime));
    
  }
  
  
  /// <summary>
  /// The deliver state (boxes shown) is set at once, and the legs start after the given delay. A
  /// full round trip takes the delay plus 4.2 + 0.3 + 4.5 s out, then 4 + 4.5 + 0.3 + 4.2 s back:
  /// for example 2 s of delay gives 24 s in total.
  /// </summary>
  IEnumerator startTruckDeparture(float time)
  {
    
    setTruckStateTo(kTruckStates.kSCTruckDeliverB4Turn);
    yield return new WaitForSeconds(time);
    
    LeanTween.move(gameObject, turnPositionGoing, timeHomeToTurnPoint).setOnComplete(
      delegate () { 
        setTruckStateTo(kTruckStates.kSCTruckDeliverTurn);
        LeanTween.move(gameObject, turnPositionGoing, timeToTakeTurn).setOnComplete(
          delegate () { 
            setTruckStateTo(kTruckStates.kSCTruckDeliverAfterTurn);
            LeanTween.move(gameObject, endPointPosition, timeTurnToEndPoint).setOnComplete(
              delegate () 
            { 
              // The engine sound is stopped before the return coroutine starts, which plays the
              // engine effect again after the turn.
              stopEngineSoundCB();
              
              truckOrderDeliveredCB();
            });
            
          });
      });
  }
  
  
  public void setIsTruckAvailable(bool available)
  {
    isTruckAvailable_ = available;
  }
  
  public  void stopEngineSoundCB()
  {
    SoundManager.sharedSoundManager(true).stopTruckEngineEffect();
  }
  
  public  void collectOrderRewardCB()
  {
    
  }
  public void truckTutorialArrival()
  {
    StartCoroutine(startTruckArrvialTutorial());
  }
  /// <summary>
  /// Hides the tutorial arrow and starts the return trip. It is called both at the end of a
  /// departure and by resetTruckPosition.
  /// </summary>
  public  void truckOrderDeliveredCB()
  {
    SCControlLayer.Instance.Tutorial_Arrow.HidePopUp();
    StartCoroutine(startTruckArrvialWithReward());
  }
  
  /// <summary>
  /// Restores the truck when it is already back at the shop: it becomes available, refreshes any
  /// open orders popup, goes into reward-idle and stops the engine sound. Both tutorial flags are
  /// read before any step below is marked, so marking the arrival here does not affect the
  /// ship-note check.
  /// </summary>
  public void truckReturnedToShopCB()
  {
    setIsTruckAvailable(true);
    
    
    SCOrdersPopup rPopUp = SCGameState.sharedGameState(true).getTruckOrderManager().getOrdersPopupRefrence();
    if( rPopUp != null)
    {
      rPopUp.refreshViews(rPopUp.selectedOrderIndex);
    }
    setTruckStateTo(kTruckStates.kSCTruckReturnWithRewardIdle);
    stopEngineSoundCB();
    
    
    SCTutorialManager tManager =  SCGameState.sharedGameState(true).getTutorialManager();
    bool isTruckArrivalDone = tManager.isDone(kTutorialStep.kTutorialTruckArrivalStart);
    bool isItemCollectDone = tManager.isDone(kTutorialStep.kTutorialTruckCollectAction);
    
    
    if (isTruckArrivalDone && !isItemCollectDone) //  done but item not clicked yet
    {
      if (!tManager.isDone(kTutorialStep.kTutorialOrderShipNote))
      {
        tManager.embedTutorialBit(kTutorialStep.kTutorialOrderShipNote);
      }
      
      tManager.setDone(kTutorialStep.kTutorialTruckReturnWaitAction,2f);
    }
    // Only resetTruckPosition sets isTutorialOn_; here it is used to finish the arrival step and
    // then cleared.
    if (isTutorialOn_)
    {
      {
        if (!isTruckArrivalDone)
        {
          tManager.setDone(kTutorialStep.kTutorialTruckArrivalStart, 2f);
        }
      }
      isTutorialOn_ = false;
    }
    
    SoundManager.sharedSoundManager(true).playTruckDoubleHornEffect();
  }
  
  
  /// <summary>
  /// Places the truck after a load. A tutorial argument parks it at the end point and replays the
  /// arrival. kSCTruckNotPresent parks it there unavailable and stops. Otherwise an available truck
  /// sits at the shop, idle or with its reward. An unavailable truck either replays the return when
  /// the key reads 10, or is treated as already back.
  /// </summary>
  public void  resetTruckPosition( kTruckStates truckState = kTruckStates.kSCTruckDefault  )
  {
    SC.Log("SCOrderTruck::resetTruckPosition() called");
    switch(truckState)
    {
      case kTruckStates.kSCTruckTutorialB4Turn:
      {
        isTutorialOn_ = true;
        orderTruck.transform.localPosition = new Vector3(endPointPosition.x, endPointPosition.y,0);
        
        
        
        break;
      }
      case kTruckStates.kSCTruckNotPresent:
      {
        isTruckAvailable_ = false;
        orderTruck.transform.localPosition = new Vector3(endPointPosition.x, endPointPosition.y,0);
        return;
      }
      default :
      {
        isTutorialOn_ = false;
        break;
      }
    }
    truckModel_ = SCGameState.sharedGameState(true).getTruckOrderManager().getTruckOrder();
    if (truckModel_ != null)
    {
      
      SC.Log("SCOrderTruck::SCOrderTruck() : coins: "+truckModel_.getCoins()+ " xps: " + truckModel_.getXPs());
    }
    Vector2 position;
    if (isTruckAvailable_ && !isTutorialOn_)
    {
      if(truckModel_ != null)
      {
        
        if (truckModel_.getCoins() > 0 ||  truckModel_.getXPs() >0)
        {
          setTruckStateTo(kTruckStates.kSCTruckReturnWithRewardIdle);
          
        }
        else
        {
          setTruckStateTo(kTruckStates.kSCTruckDefault);
        }
      }
      else
      {
        setTruckStateTo(kTruckStates.kSCTruckDefault);
      }
      
      position = shopPosition;
    }
    else
    {
      int truckReachedValue = 0;
      
      if(!isTutorialOn_)
      {
        // A missing key gives the default 10, which sends the truck down the return-from-end-point
        // path.
        truckReachedValue = PlayerPrefs.GetInt("truck_reached_orders_board",10);
      }
      else
      {
        truckReachedValue = 10;
      }
      
      if (isTutorialOn_)
      {
        position = endPointPosition;
        // StartCoroutine runs the coroutine only up to its first wait, and the moves start later,
        // so the truck is placed at the end point before any move begins.
        truckTutorialArrival();
      }
      else if(truckReachedValue == 10)
      {
        setArrayVisibleTo(coinsSacks,true);
        position = endPointPosition;
        truckOrderDeliveredCB();
      }
      else
      {
        setArrayVisibleTo(coinsSacks,true);
        position = shopPosition;
        truckReturnedToShopCB();
      }
    }
    
    // Applied last, after the branch above has chosen where the truck should be and has started
    // any animation.
    orderTruck.transform.localPosition = new Vector3(position.x, position.y,0);
    
  }
  public bool getIsTruckAvailable()
  {
    return isTruckAvailable_;
  }
  public Vector2 getShopPosition()
  {
    return shopPosition;
  }
  
  
  #region "SCStatsListener"
  public virtual void scStatsHandleRequestSucess() {}
  public virtual void scStatsHandleRequestFailure() {}
  #endregion
  #region "SCTouchableLayerDelegates"
  /// <summary>
  /// Accepts every point; the real hit test is in handleSingleTouchEvent.
  /// </summary>
  public bool isMyTouch(Vector2 pixelPoint)
  {
    return true;
  }
  /// <summary>
  /// Converts the screen touch to world space and tests it against the sprite bounds. A hit is
  /// consumed even while the truck is driving, but truckPressed runs only in the default or
  /// reward-idle state.
  /// </summary>
  public bool handleSingleTouchEvent(GridPoint modelPoint, Vector2 touchLocation)
  {
    Vector2 updatedTouch = Camera.main.ScreenToWorldPoint(touchLocation);
    
    if(contentNode_.bounds.Contains(updatedTouch))
    {
      if(truckState_ == kTruckStates.kSCTruckDefault || truckState_ == SCOrderTruck.kTruckStates.kSCTruckReturnWithRewardIdle)
      {
        truckPressed();
      }
      return true;
    }
    return  false;
  }
  #endregion
}
