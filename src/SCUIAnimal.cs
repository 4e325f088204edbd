/*
 * Drives one farm animal on screen, from the moment it is fed until its product is collected. The
 * shared server clock and the model's feed time drive everything. A production-timer coroutine
 * polls the completion percentage and switches the Spine animation when the state changes. A
 * separate walk coroutine keeps the animal wandering to random points picked by its parent
 * habitant. Drops of items onto the animal come in through handleCollisionOnObject, which routes
 * them to feeding, to the gem-purchase callback, or to collection. Each model change is pushed to
 * the delta manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;
using Spine.Unity;

public class SCUIAnimal : SCUIObject
{ 
		
	/// <summary>
	/// Sequence names passed to the animation node's changeState; PRODUCTIVE_SEQ also serves as the
	/// prefab file name in startCCBAnimation.
	/// </summary>
	private const string WALKING_SEQ = "2";
	private const string HUNGARY_SEQ = "4"; 	
	private const string STANDING_SEQ = "3";
	private const string PRODUCTIVE_SEQ = "1";
	private const string FEEDING_SEQ	= "5";
	
	private const int WALK_SEQ_ACTION_TAG = 10;
	/// <summary>
	/// Compared against the user's raw tutorial step number, so this value must stay 12 to match
	/// that step.
	/// </summary>
	private const int MOVE_ACTION_TAG = 12;
	private const int ASYNCH_ACTION_TAG = 11;
	
	/// <summary>
	/// Built by handleCollisionOnObject; resourceNeededCallback and isFeedItemKey read it later, so
	/// it is null until the first collision.
	/// </summary>
	private string feedItemKey_;
	private int currentPathPointIndex_;
	private sc_kAnimalState previousState_;
	/// <summary>
	/// Handles kept so a new walk or delayed animation can stop the running one before starting
	/// another.
	/// </summary>
	private UnityEngine.Coroutine WALK_SEQ_ACTION_COROUTINE;
	private UnityEngine.Coroutine ASYNCH_ACTION_COROUTINE;
	Coroutine productReadyTimer_;
	MeshRenderer meshRenderer;
	SkeletonAnimation skeletonAnimation;
	SCUIHabitant parentHabitant;
	
	public void SetParent(SCUIHabitant parentHabitant) {
		
		this.parentHabitant = parentHabitant;
	}
	
	public void SetMeshRenderer(MeshRenderer meshRenderer) {

    this.meshRenderer = meshRenderer;
  }
  
	public SCUIAnimal() { }
	
	public SCUIAnimal(SCAnimal pModel, Vector2 position) : base(pModel, position, 6035)
	{
		
	}
	
	/// <summary>
	/// Uses a default z-index offset of 2500, whereas the model-taking constructor passes 6035.
	/// </summary>
	public override void Initialize ( SCObject pModelObject, Vector2 position, int ZIndexOffset = 2500)
	{
		base.Initialize(pModelObject, position, ZIndexOffset);
	}	
	
	/// <summary>
	/// Returns at once when the state is None or Productive, so only an animal that is not
	/// producing can be fed. Feeding stamps the feed time with the current server time, queues the
	/// model for sync, resumes wandering, and restarts the production timer. isShortCut is not
	/// read.
	/// </summary>
	private void feedAnimal (bool isShortCut)
	{
		if (getCurrentstate() == sc_kAnimalState.sc_kAnimalStateNone || getCurrentstate() == sc_kAnimalState.sc_kAnimalStateProductive)
		{
			return;
		}
		
		long serverTimeForAnimalFeedTime = VGGameLoader.sharedInstance().getServerTime();
		(modelObject_ as SCAnimal).setFeedTime(serverTimeForAnimalFeedTime);
		SCDeltaManager.sharedDeltaManager().addObject(modelObject_,sc_kObjectType.sc_kObjectTypeAnimal);
		
		SCAnimalAnimationUI animationNode = GetComponentInChildren<SCAnimalAnimationUI>();
		if(animationNode)
		{
			// Stops a pending delayed animation so it cannot overwrite the standing pose set next.
			if (ASYNCH_ACTION_COROUTINE != null)
			{
				StopCoroutine(ASYNCH_ACTION_COROUTINE);
			}
			animationNode.changeState(STANDING_SEQ);
		}
		
		moveToNextTargetPos();
		
		SCVGHabitantProduct parentVGModel = (SCVGHabitantProduct)GetComponentInParent<SCUIHabitant>().modelObject_.getVGObject();
		SCTutorialManager tutorialManager = SCGameState.sharedGameState().getTutorialManager();
		SCAnimal animalModel = modelObject_ as SCAnimal;
		
		kTutorialStep tutorialStep = (kTutorialStep)SCGameState.sharedGameState().getUser().getTutorialStep();
		
		if (tutorialStep == kTutorialStep.kTutorialChickenFeedAction &&	animalModel.getAnimalType() == sc_kAnimalType.sc_kAnimalTypeHen) 
		{
			tutorialManager.updateCounter(tutorialStep);
		}
		
		// The timer polls at half the production time: 1/(3-1) = 0.5. For example, a production
		// time of 600 gives dt = 300 seconds, so the state is checked right away, then at 300 and
		// at 600.
		int productReadyState = 3;
		float productReadyStateConst = 1f/(productReadyState-1);
		float dt = parentVGModel.getProductionTime() * productReadyStateConst;
		
		if(productReadyTimer_ != null)
		{
			StopCoroutine(productReadyTimer_);
		}
		productReadyTimer_ = StartCoroutine(productReadyTimer(dt));
	}
	
	private bool isProductReady ()
	{
		if (getPercentComplete() < 100)
		{
			return false;
		}
		return true;
	}
	
	void setIdleNormalState ()
	{
		SCAnimalAnimationUI animationNode = GetComponentInChildren<SCAnimalAnimationUI>();
		if(animationNode)
		{
			animationNode.changeState(STANDING_SEQ);
		}
	}

	private void setFeedingState ()
	{
		SCAnimalAnimationUI animationNode = GetComponentInChildren<SCAnimalAnimationUI>();
		if(animationNode)
		{
			animationNode.changeState(FEEDING_SEQ);
		}
	}

	void setIdleWalkingState (Vector3 pos,float time)
	{
		SCAnimalAnimationUI animationNode = GetComponentInChildren<SCAnimalAnimationUI>();
		if(animationNode)
		{
			animationNode.changeState(WALKING_SEQ);
		}
	}
		
	/// <summary>
	/// Each pass reads the percentage before waiting and compares the state with previousState_ to
	/// decide whether to switch animations. Idle and Productive also queue the same sequence again
	/// one second later through asynchAnimation. The loop ends on the first pass after a wait whose
	/// earlier reading was already 100.
	/// </summary>
	IEnumerator productReadyTimer (float dt)
	{
		float percentComplete = getPercentComplete();
		do
		{
			percentComplete = getPercentComplete();
			
			SCAnimalAnimationUI animationNode = GetComponentInChildren<SCAnimalAnimationUI>();
			sc_kAnimalState newCurrentState = getCurrentstate();
			if(animationNode && previousState_ != newCurrentState)
			{
				string newAnimationState = "";
				switch(newCurrentState)
				{
				case sc_kAnimalState.sc_kAnimalStateIdle:
					animationNode.changeState(STANDING_SEQ);
					newAnimationState = STANDING_SEQ;
					asynchAnimation(newAnimationState);
					break;
				case sc_kAnimalState.sc_kAnimalStateProductive:
					// Entering Productive may complete the hen speed-up tutorial step once every
					// animal in the habitant is productive.
					updateChickenTutorialSpeedUpState();
					if(WALK_SEQ_ACTION_COROUTINE != null)
					{
						StopCoroutine(WALK_SEQ_ACTION_COROUTINE);
					}
					animationNode.changeState(PRODUCTIVE_SEQ);
					newAnimationState = PRODUCTIVE_SEQ;
					asynchAnimation(newAnimationState);
					break;
				case sc_kAnimalState.sc_kAnimalStateHungry:
					if(WALK_SEQ_ACTION_COROUTINE != null)
					{
						StopCoroutine(WALK_SEQ_ACTION_COROUTINE);
					}
					animationNode.changeState(HUNGARY_SEQ);
					break;
				default:
					break;
				}
				
			}
			
			yield return new WaitForSeconds(dt);
			
			if (percentComplete >= 100)
			{
				StopCoroutine(productReadyTimer_);
				break;
			}
		}
		while (percentComplete < 100);
	}
	
	void updateAnimalState()
	{
		// A zero interval makes the timer re-check the state every frame until production
		// completes.
		StartCoroutine(productReadyTimer(0));
	}
	
	/// <summary>
	/// Uses integer arithmetic on seconds. For example, feed time 1000, now 1150 and production
	/// time 600 give 100*150/600 = 25. Any elapsed time beyond the production time yields 100.
	/// </summary>
	float getPercentComplete()
	{
		SCVGHabitantProduct parenVGModel = (SCVGHabitantProduct)GetComponentInParent<SCUIHabitant>().modelObject_.getVGObject();
		int farmAnimalFeedTime = (int)(modelObject_ as SCAnimal).getFeedTime();
		int timePassed = (int)(VGGameLoader.sharedInstance().getServerTime()-farmAnimalFeedTime);
		int productTime = parenVGModel.getProductionTime();
		if(timePassed>productTime) 
		{
			return 100;
		}
		return Mathf.Min(100*timePassed/productTime,100);
	}
	
	void moveToNextTargetPos ()
	{
		if (WALK_SEQ_ACTION_COROUTINE != null)
		{
			StopCoroutine(WALK_SEQ_ACTION_COROUTINE);
		}
		
		// A hungry animal stays in place; feeding calls this again to restart wandering.
		if (getCurrentstate() == sc_kAnimalState.sc_kAnimalStateHungry)
		{
			return;
		}
		
		Vector2 oldpoint = transform.localPosition;
		SCUIHabitant parentHabitant = GetComponentInParent<SCUIHabitant>();
		GridPoint point = parentHabitant.getRandomTargetPointForAnimal(this);

		// Straight-line distance to the target divided by the model's speed gives the tween
		// duration. For example, 120 units at speed 24 takes 5 seconds. A speed of zero or less
		// falls back to 24, which avoids dividing by zero.
		double d1 = Mathf.Pow(point.x - transform.position.x, 2);
		double d2 = Mathf.Pow(point.y - transform.position.y, 2);
		float dist = Mathf.Sqrt((float)(d1 + d2));
		int speed = (modelObject_ as SCAnimal).getAnimalVelocity();
		if (speed <= 0)
		{
			speed = 24;
		}
		
		float time = dist/speed;
		SCAnimalAnimationUI animationNode = GetComponentInChildren<SCAnimalAnimationUI>();
		// Mirrors the sprite's parent horizontally: x scale -1 when moving right, 1 otherwise.
		if (point.x > oldpoint.x)
		{
			if(animationNode)
			{
				animationNode.gameObject.transform.parent.localScale = new Vector3(-1f,1f,0);
			}
		}
		else
		{
			if(animationNode)
			{
				animationNode.gameObject.transform.parent.localScale = new Vector3(1f,1f,0);
			}
		}

		if (WALK_SEQ_ACTION_COROUTINE != null)
		{
			StopCoroutine(WALK_SEQ_ACTION_COROUTINE);
		}
		WALK_SEQ_ACTION_COROUTINE = StartCoroutine(Sequence(new Vector3((float)point.x, (float)point.y), time));
	}

	int RandomValue;
	Coroutine co;
	/// <summary>
	/// Integer Random.Range excludes its upper bound, so RandomValue is 0 or 1, a coin flip. On 0
	/// the animal waits 2 to 51 seconds, then tweens to pos. On 1 it plays a one-second feeding
	/// pose in place. Both paths end by calling moveToNextTargetPos, which keeps the wander loop
	/// going.
	/// </summary>
	IEnumerator Sequence (Vector3 pos, float time)
	{
		
		RandomValue = UnityEngine.Random.Range(0,2);
		
		if (RandomValue == 0)
		{
			int RandomTime = UnityEngine.Random.Range(0,50);
			yield return new WaitForSeconds(2.0f + RandomTime);
			setIdleWalkingState(pos,time);

			LeanTween.moveLocal(gameObject, pos, time).setSpeed(time).setOnComplete(()=> {
				setIdleNormalState();
				moveToNextTargetPos();
			})
			.setOnUpdate( ( float f ) => {
				// Redraws the sort order as the animal moves, so one with a lower y draws in
				// front. For example, y = 100 gives zIndex_ + 400.
				meshRenderer.sortingOrder = parentHabitant.zIndex_ + (500-(int)(transform.localPosition.y));
			} );
		}
		else if (RandomValue == 1)
		{
			setIdleNormalState();
			yield return new WaitForSeconds(0.5f);
			setFeedingState();
			yield return new WaitForSeconds(0.5f);
			setIdleNormalState();
			moveToNextTargetPos();
		}
	}

  void asynchAnimation(string stateStr)
  {
	  ASYNCH_ACTION_COROUTINE = StartCoroutine(AsyncSequence(stateStr));
  }

  IEnumerator AsyncSequence (string stateStr)
  {

	  // With integer bounds (0,1) the result is always 0, so the wait is one second.
	  int randomDelay = UnityEngine.Random.Range(0,1);
	  yield return new WaitForSeconds(1+randomDelay);
	  setAnimationState(stateStr);
  }
  
  void setAnimationState (string stateStr)
  {

	  SCAnimalAnimationUI animationNode = GetComponentInChildren<SCAnimalAnimationUI>();
	  if(animationNode)
	  {
		  animationNode.changeState(stateStr);
	  }
  }

  /// <summary>
  /// Called by the animation node when a sequence ends. A farm animal's states are driven by its
  /// timers, so nothing follows here; pets override it to loop their animations.
  /// </summary>
  public virtual void animationCompleteCallback(string animationName)
  {
  }
	
	/// <summary>
	/// Returns false and changes nothing when the state is None or Hungry, when the product is
	/// below 100%, or when the key is the collect-action key itself. Otherwise it tries to store
	/// one unit beside the animal. On success it clears the feed time, plays the hungry sequence,
	/// and grants XP, a possible tool, sound and quest progress.
	/// </summary>
	private bool collectOutputProduct (string feedItemKey)
	{
		if (getCurrentstate() == sc_kAnimalState.sc_kAnimalStateNone || getCurrentstate() == sc_kAnimalState.sc_kAnimalStateHungry)
		{
			return false;
		}
		
		if (!isProductReady())
		{
			return false;
		}
		
		if (feedItemKey.Equals(Constants.KEY_COLLECT_ACTION))
		{
			return false;
		}
		
		// Posting is paused for the whole storage-and-reward sequence and resumed on both return
		// paths.
		SCGameState.sharedGameState().stopPosting();
		Vector2 touchPoint = transform.position + new Vector3(60f,0);
		if (SCCentralStorageWrapper.sharedStorageWrapper().checkAndAddItem(feedItemKey, 1, touchPoint,true))
		{
			(modelObject_ as SCAnimal).setFeedTime(0);
			SCDeltaManager.sharedDeltaManager().addObject(modelObject_,sc_kObjectType.sc_kObjectTypeAnimal);
			SCAnimalAnimationUI animationNode = GetComponentInChildren<SCAnimalAnimationUI>();
			
			SCTutorialManager tutorialManager = SCGameState.sharedGameState().getTutorialManager();
			SCAnimal animalModel = modelObject_ as SCAnimal;
			
			kTutorialStep tutorialStep = (kTutorialStep)SCGameState.sharedGameState().getUser().getTutorialStep();
			
			if (tutorialStep == kTutorialStep.kTutorialEggCollectAction &&	animalModel.getAnimalType() == sc_kAnimalType.sc_kAnimalTypeHen) 
			{
				tutorialManager.updateCounter(tutorialStep);
			}
			
			if(animationNode != null)
			{
				animationNode.changeState(HUNGARY_SEQ);
			}
			
			Vector2 position = transform.position;
			SCMainController.sharedMainController().checkAndGenerateTool(position);
			
			SCVGStorageOperationProduct itemVGModel = (SCVGStorageOperationProduct)VGObject.getObjectForKey(feedItemKey);
			int completionXp = itemVGModel.getCompletionXp();
			if(completionXp > 0)
				SCLevelController.sharedSCLevelController().updateExperienceLevel(completionXp, new Vector3(touchPoint.x,touchPoint.y));
			
			SoundManager.sharedSoundManager().playAnimalCollectProductEffect();
			SCGameState.sharedGameState().getQuestManager().performQuestAction(sc_kQuestAction.sc_kQuestActionAnimalHarvest, feedItemKey, 1);
			SCGameState.sharedGameState().resumePosting();
			return true;
		}
		SCGameState.sharedGameState().resumePosting();
		return false;
	}

  /// <summary>
  /// Only acts for a hen while a tutorial is active, the speed-up egg step is not yet done, and the
  /// user is on step 12. When all animals in the habitant are productive, the step is marked done
  /// after a 0.5 delay. Otherwise, if shouldUpdateCounter is set, the step's counter is advanced
  /// instead.
  /// </summary>
  private void updateChickenTutorialSpeedUpState (bool shouldUpdateCounter = false)
	{
		SCGameState gameState = SCGameState.sharedGameState();
		SCTutorialManager tutorialManager = gameState.getTutorialManager();		
		SCAnimal animalModel = modelObject_ as SCAnimal;
		
		bool isTutorialActive = tutorialManager.isTutorialActive();
		bool isAnimalTypeHen = animalModel.getAnimalType() == sc_kAnimalType.sc_kAnimalTypeHen;
		
		if ( isTutorialActive && isAnimalTypeHen)
		{
			bool isSpeedupEggActionCompleted = tutorialManager.isDone(kTutorialStep.kTutorialSpeedUpEggAction);
			bool isCurrentStep = (gameState.getUser().getTutorialStep() == MOVE_ACTION_TAG);
			
			if(!isSpeedupEggActionCompleted && isCurrentStep)	
			{
				bool isEggsReady = false;
				SCUIHabitant habitant = GetComponentInParent<SCUIHabitant>();
				if (habitant != null)
				{
					isEggsReady = habitant.checkAllAnimalsInState(sc_kAnimalState.sc_kAnimalStateProductive);
				}				
				if (isEggsReady)
				{
					tutorialManager.setDone(kTutorialStep.kTutorialSpeedUpEggAction, 0.5f);
				}
				else if (shouldUpdateCounter)
				{
					tutorialManager.updateCounter(kTutorialStep.kTutorialSpeedUpEggAction);					
				}
			}
		}
	}
	
  public bool getIsMovable () 
	{	
			return false;
	}
	
  public bool getIsDeletable ()
	{
			return false;
	}
	
  public bool getIsRotatable ()
	{
			return false;
	}
	
	/// <summary>
	/// Builds the animation and starts wandering. A production timer is started only when the state
	/// is Idle.
	/// </summary>
	public void updateFromModel ()
	{
		// Requires SetParent to have been called, because startCCBAnimation reads parentHabitant's
		// zIndex_ for the sort order.
		startCCBAnimation();
		moveToNextTargetPos();
		if (getCurrentstate() == sc_kAnimalState.sc_kAnimalStateIdle)
		{
			int productReadyState = 3;
			float productReadyStateConst = 1f/(productReadyState-1);
			
			SCVGHabitantProduct parentVGModel = (SCVGHabitantProduct)GetComponentInParent<SCUIHabitant>().modelObject_.getVGObject();
			float productiontimespent = VGGameLoader.sharedInstance().getServerTime() - (modelObject_ as SCAnimal).getFeedTime();
			// Waits half of the remaining production time. For example, 600 total with 200 spent
			// gives (600-200)*0.5 = 200 seconds before the next check.
			float dt = (parentVGModel.getProductionTime() - productiontimespent) * productReadyStateConst;

			if(productReadyTimer_ == null)
			{
				this.productReadyTimer_ = StartCoroutine(productReadyTimer(dt));
			}
			else
			{
				StopCoroutine(productReadyTimer_);
				this.productReadyTimer_ = StartCoroutine(productReadyTimer(dt));
			}
		}
	}

  /// <summary>
  /// Hides the static sprite and puts the animal prefab (folder path + "1") at this object's
  /// origin. It caches the prefab's mesh renderer and skeleton, then starts the sequence that
  /// matches the current state. A missing prefab skips the renderer setup but still requests the
  /// animation node.
  /// </summary>
  public void startCCBAnimation()
  {
	  sp_.enabled = false;
	  string folderPath = SCUtil.getResourceFolderPath((modelObject_ as SCAnimal).getVGObject() as SCVGAnimalProduct, kGResourceType.kGResourceTypeZip);
	  string path = folderPath + PRODUCTIVE_SEQ;
	  GameObject animalPrefabObject = SCUtil.LoadGameObject(path);
	  SCAnimalAnimationUI animationNode;
	  string animationState;
	  
	  if(animalPrefabObject != null)
	  {
		  GameObject animalObject = GameObject.Instantiate(animalPrefabObject);
		  animalObject.transform.SetParent(transform);
		  animalObject.transform.localPosition = Vector3.zero;
		  meshRenderer = animalObject.GetComponentInChildren<MeshRenderer>();
		  skeletonAnimation = animalObject.GetComponentInChildren<SkeletonAnimation>();
		  meshRenderer.sortingOrder =  parentHabitant.zIndex_ + (500-(int)(transform.localPosition.y));
	  }

	  animationNode = SCAnimalAnimationUI.getInstance((modelObject_ as SCAnimal).getAnimalType(),path,folderPath,modelObject_.getStoreKey());
	  
	  switch(getCurrentstate()) {
		  case sc_kAnimalState.sc_kAnimalStateIdle: 
			  animationNode.changeState(STANDING_SEQ);
			  animationState = STANDING_SEQ;
			  asynchAnimation(animationState);
			  break;
		  case sc_kAnimalState.sc_kAnimalStateProductive:
			  animationNode.changeState(PRODUCTIVE_SEQ);
			  animationState = PRODUCTIVE_SEQ;
			  asynchAnimation(animationState);
			  break;
		  case sc_kAnimalState.sc_kAnimalStateHungry:
			  animationNode.changeState(HUNGARY_SEQ);
			  break;
	  }
	  
	  
  }
    
	public string getAnimalTypeString()
	{
		switch((modelObject_ as SCAnimal).getAnimalType())
		{
		case sc_kAnimalType.sc_kAnimalTypeHen:
			return ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_ANIMAL_CHICKEN);
		case sc_kAnimalType.sc_kAnimalTypeCow:
			return ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_ANIMAL_COW);
		case sc_kAnimalType.sc_kAnimalTypePig:
			return ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_ANIMAL_PIG);
		case sc_kAnimalType.sc_kAnimalTypeSheep:
			return ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_ANIMAL_SHEEP);
		case sc_kAnimalType.sc_kAnimalTypeNone:
		default:
			return "";
		}
	}

  /// <summary>
  /// Backdates the feed time by production time + 1. For example, now 5000 and production 600 give
  /// 4399, so elapsed is 601 and getPercentComplete returns 100. The timer and walk coroutines are
  /// stopped and the productive animation is shown unless previousState_ is already Productive.
  /// </summary>
  public override void speedUpCurrentProcess ()
	{
		SCVGHabitantProduct parenVGModel = (SCVGHabitantProduct)GetComponentInParent<SCUIHabitant>().modelObject_.getVGObject();
		long nor = VGGameLoader.sharedInstance().getServerTime();
		int fst = parenVGModel.getProductionTime();
		(modelObject_ as SCAnimal).setFeedTime(nor - fst - 1);
		updateChickenTutorialSpeedUpState(true);
		SCDeltaManager.sharedDeltaManager().addObject(modelObject_,sc_kObjectType.sc_kObjectTypeAnimal);
			
		if(productReadyTimer_ != null) {
			
			StopCoroutine(productReadyTimer_);
		}
		
		if(WALK_SEQ_ACTION_COROUTINE != null) {
			StopCoroutine(WALK_SEQ_ACTION_COROUTINE);
		}
		
		SCAnimalAnimationUI animationNode = GetComponentInChildren<SCAnimalAnimationUI>();
		if(animationNode && previousState_ != sc_kAnimalState.sc_kAnimalStateProductive)
		{
			animationNode.changeState(PRODUCTIVE_SEQ);
			string animationState = PRODUCTIVE_SEQ;
			asynchAnimation(animationState);
	    	}

	}
	
	public int getCurrentPathPointIndex()
	{
		return currentPathPointIndex_;
	}
	
	/// <summary>
	/// The model's state depends on the parent habitant's store key, so this object must sit under
	/// an SCUIHabitant.
	/// </summary>
	public sc_kAnimalState getCurrentstate()
	{
		string habitantKey = GetComponentInParent<SCUIHabitant>().modelObject_.getStoreKey();
		return (modelObject_ as SCAnimal).getCurrentstate(habitantKey);
	}
	
	public void setCurrentPathPointIndex(int index)
	{
		currentPathPointIndex_ = index;
	}

	// Methods required by the SCResourceChecker callback
	public override void resourceNeededCallback(bool result, int gemUsed)
	{
		SCGameState.sharedGameState().stopPosting();	// Pausing the posting while using gems
		if (result) {
			// If enough resources are available- consume them, and feed the animal.
			if (SCCentralStorageWrapper.sharedStorageWrapper().consumeItemForKey(feedItemKey_, 1, new Vector2())){
				feedAnimal(true);
			}
		}
		SCGameState.sharedGameState().resumePosting();	// Resuming the posting process.
	}
	
	/// <summary>
	/// Puts the buy price under "coins_paid" or "gems_paid", whichever matches the currency, plus
	/// the animal's store key, and returns the analytics event key.
	/// </summary>
	private string populateLogInfoAngReturnBuyingEventKey(ELMap map)
	{
		SCObject currentSCObject = modelObject_;
		ELString param1 = new ELString(currentSCObject.getStoreKey());

		//addsing cost details.
		SCVGGridProduct gridProduct = (SCVGGridProduct)currentSCObject.getVGObject();
		kGPremiumItemType currencyType = SCUtil.getBuyCurrencyType(gridProduct);
		ELInt param2 = new ELInt(gridProduct.getBuyBucketForCurrency((int)currencyType).getValue());

		string costKey = "coins_paid";
		if(currencyType == kGPremiumItemType.kItemGem)
		{
			costKey = "gems_paid";
		}
		
		map.setKeyValue(costKey, param2);	// Set the cost
		map.setKeyValue("animal_id", param1);	// Set the ID of the item
		return "SHOPANIMAL";
	}

  /// <summary>
  /// Only the first feed-info and output-info entries of the parent habitant are used, with keys
  /// built as store_category_product. A hungry animal accepts only its matching feed key. A
  /// productive animal collects only for the collect-action key; any other item counts as success
  /// without collecting. Every other case fails.
  /// </summary>
  public kGOperationCollisionResult handleCollisionOnObject (sc_kAnimalOperationType type,SCAnimalOperation collidedSprite, string itemKey)
	{
		if (getCurrentstate() == sc_kAnimalState.sc_kAnimalStateNone)
		{
			return kGOperationCollisionResult.kCollisionFail;
		}		
		int feedInfoIx = 0;
		SCVGFeedInfo feedInfo = (SCVGFeedInfo)GetComponentInParent<SCUIHabitant>().getFeedInfoArray().getValueAtIndex(feedInfoIx);
		SCGameState.sharedGameState().stopPosting();		
		feedItemKey_ = feedInfo.getStoreId()+"_"+feedInfo.getCategoryId()+"_"+feedInfo.getProductId();
		if ((getCurrentstate() == sc_kAnimalState.sc_kAnimalStateHungry) && (feedItemKey_.Equals(itemKey)))
		{
			Vector2 position = transform.position;
			bool result = SCCentralStorageWrapper.sharedStorageWrapper().consumeItemForKey(feedItemKey_, 1, position);
			if (result)
			{
				feedAnimal(false);
				SCGameState.sharedGameState().resumePosting();
				return kGOperationCollisionResult.kCollisionSuccess;
			}
			else
			{
				// The checker offers a gem purchase and later calls resourceNeededCallback, which
				// consumes the bought feed and feeds the animal.
				SCResourceChecker checker = new SCResourceChecker(this);	// For the possibleUse of gem to buy this resource, so that the corrosponding callback- resourceNeededCallback() is called.
				string name = modelObject_.getVGObject().getName ();
				string message = ELLocaleManager.EL_LOCAL_VALUE_CHAR("MESSAGE_NOT_ENOUGH_FEED")+name;
				checker.checkResourcesAvailablity(feedItemKey_, 1, message);
				collidedSprite.hideOperationSprite();
				return kGOperationCollisionResult.kCollisionResourceLow;				
			}
			
		}
		else if (getCurrentstate() == sc_kAnimalState.sc_kAnimalStateProductive)
		{
			int outputInfoIx = 0;
			SCVGOutputInfo outputInfo = (SCVGOutputInfo)GetComponentInParent<SCUIHabitant>().getOutputInfoArray().getValueAtIndex(outputInfoIx);
			string outputItemKey = outputInfo.getStoreId()+"_"+outputInfo.getCatId()+"_"+outputInfo.getProdId();
			bool res = true;
			if (itemKey.Equals(Constants.KEY_COLLECT_ACTION))
			{
				res = collectOutputProduct(outputItemKey);
			}
			SCGameState.sharedGameState().resumePosting();
			if (res == true)
			{
				return kGOperationCollisionResult.kCollisionSuccess;
			}
			else
			{
				// A failed collection, for example when storage cannot take the product, is
				// reported as overflow and hides the dragged operation sprite.
				collidedSprite.hideOperationSprite();		
				return kGOperationCollisionResult.kCollisionResourceOverFlow;
			}
			
		}
		SCGameState.sharedGameState().resumePosting();
		return kGOperationCollisionResult.kCollisionFail;
	}

	bool ccTouchBegan(Vector2 position)
	{
		bool isValid = isMyTouch(position);
		return isValid;
	}
	
	/// <summary>
	/// Throws NullReferenceException if no collision has yet set feedItemKey_.
	/// </summary>
	private bool isFeedItemKey (string itemKey)
	{
		return feedItemKey_.Equals(itemKey);
	}
}
