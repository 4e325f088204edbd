/*
 * Drives the on-map view of a maker building, choosing a construction phase from the model's
 * creation and construction times and then turning queued production operations into finished
 * outputs over time. handleInputOperation (or resourceNeededCallback, once the player has answered
 * a resource prompt) charges the inputs and queues an operation with addMakerOperation. If no
 * timer is active, it starts runScheduler. That timer's coroutine later calls
 * scheduleMakerOperation1, which moves the head operation into the outputs list and chains to the
 * next one. isScheduleRunning keeps a second timer chain from starting, and
 * populateSlotsFromServer and OnApplicationFocus replay time that passed while the game was closed
 * or paused. Model changes are queued on the delta manager, and multi-step updates sit between
 * stopPosting and resumePosting calls on the shared game state.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Rendering;

public class SCUIMaker : SCUIObject
{
	/// <summary>
	/// Set to true only by constructionComplete and read through isConstructionComplete.
	/// speedUpCurrentProcess and populateSlotsFromServer use it to tell construction from
	/// production.
	/// </summary>
	bool isFunctional;
	int startedTime;
	SCMaker makerModel;
	/// <summary>
	/// Holds the operation whose resources were not available, so resourceNeededCallback can finish
	/// or drop it after the player responds. It is cleared there in both cases.
	/// </summary>
	SCMakerOperation makerOperation_;
	/// <summary>
	/// Shown by renderOutputs while at least one output exists and hidden when there are none.
	/// </summary>
	public GameObject outputBackgroud;
	/// <summary>
	/// Component on the cloned building prefab. Whichever of underConstruction, preConstruction1 or
	/// constructionComplete runs first creates it, and later calls reuse it instead of loading
	/// again.
	/// </summary>
	public SCMakerCCB maker;
	/// <summary>
	/// True while an operation timer chain is pending. Callers check it before calling runScheduler
	/// so a new operation joins the queue instead of restarting the timer.
	/// </summary>
	public bool isScheduleRunning;
	/// <summary>
	/// Both scales are set by Orientation; the sign of X carries the mirroring of the building.
	/// </summary>
	Vector3 bubbleZoomScale;
	Vector3 bubbleNormalScale;

	//Actions
	Coroutine scheduleMakerOperationCoroutine;
	/// <summary>
	/// Handle to the pending construction-finish timer, kept so it can be stopped before a restart,
	/// a speed-up or an early finish. Otherwise preConstruction1 could run twice.
	/// </summary>
	Coroutine preConstructionCoroutine;
	/// <summary>
	/// Parent of the output icons, destroyed and rebuilt on every renderOutputs call.
	/// </summary>
	GameObject outputNode;
	
	/// <summary>
	/// FrontLeft and RearRight keep a positive X scale. Every other orientation uses a negative X,
	/// for example (-1.1, 1.1, 1.1), so the bounce does not un-mirror a flipped building.
	/// </summary>
	void Orientation()
	{
		int orientation = (int)modelObject_.getOrientation();
		if(orientation == (int)sc_kObjectOrientation.sc_kObjectOrientationFrontLeft || orientation == (int)sc_kObjectOrientation.sc_kObjectOrientationRearRight)
		{
			bubbleZoomScale = new Vector3(1.1f,1.1f,1.1f);
			bubbleNormalScale = new Vector3(1f,1f,1f);
		}
		else
		{
			bubbleZoomScale = new Vector3(-1.1f,1.1f,1.1f);
			bubbleNormalScale = new Vector3(-1f,1f,1f);
		}
	}
	
	/// <summary>
	/// Snaps to the normal scale first so repeated taps always start from the same size. It then
	/// tweens up to 1.1x over 0.1 s and, on completion, back down over another 0.1 s.
	/// </summary>
	public override void applyBubbleEffect()
	{	
		this.Orientation();
		this.isBubbleAnimRunning = true;
		this.gameObject.transform.localScale = bubbleNormalScale;
		LeanTween.scale(this.gameObject,bubbleZoomScale,(0.1f)).setOnComplete(()=>{
			LeanTween.scale(this.gameObject,bubbleNormalScale,(0.1f));
		});
	}
	
	//Initialise
	public override void Initialize(SCObject pModelObject, Vector2 position, int ZIndexOffset = 2500)
	{
		base.Initialize(pModelObject, position, ZIndexOffset);
		this.isCcbi_ = true;
		maker = null;
		makerModel = (SCMaker)pModelObject;
		isScheduleRunning = false;
		// Construction time still left means underConstruction. Otherwise a stored Completed state
		// restores the finished building. In the remaining case construction time has run out but
		// the building was never completed, so it goes to the PreConstruction1 phase.
		if( SCUtil.getRemainingTime(getCreationTime(), getConstructionTime()) > 0)
		{
			this.underConstruction();
		}
		else if(getState() == (int)SCMaker.kSCMakerState.kSCMakerStateCompleted)
		{
			this.constructionComplete(true);
		}
		else
		{
			this.preConstruction1();
		}
		this.updateOrientationOnLoad(modelObject_.getOrientation());
	}
	/// <summary>
	/// Same phase selection as Initialize, but with a fixed z-index offset of 6035 passed to the
	/// base.
	/// </summary>
	public SCUIMaker (SCMaker model,Vector2 position) : base((SCObject)model,position,6035)
	{	
		isCcbi_ = true;
		maker = null;
		makerModel = model;
		isScheduleRunning = false;
		if( SCUtil.getRemainingTime(getCreationTime(), getConstructionTime()) > 0)
			underConstruction();
		else if(getState() == (int)SCMaker.kSCMakerState.kSCMakerStateCompleted)
			constructionComplete(true);
		else
			preConstruction1();
		this.updateOrientationOnLoad(modelObject_.getOrientation());
	}

	/// <summary>
	/// Acts only while construction time remains. It records the UnderConstruction state and waits
	/// that many seconds (WaitForSeconds takes seconds) before calling preConstruction1. Any
	/// earlier timer is stopped first so only one finish fires.
	/// </summary>
	void underConstructionScheduler()
	{
		int remainingTime = SCUtil.getRemainingTime(getCreationTime(), getConstructionTime());

		if(remainingTime > 0)
		{
			this.setState((int)SCMaker.kSCMakerState.kSCMakerStateUnderConstruction);
			if(preConstructionCoroutine != null)
			{
				StopCoroutine(preConstructionCoroutine);
			}
			preConstructionCoroutine = StartCoroutine(preConstruction(remainingTime));
		}
	}
	
	void underConstructionCCbi()
	{
	}
	
	/// <summary>
	/// Loads the building prefab only when maker is still null. It parents the clone under this
	/// object at unit scale, positions it at the model's anchor point and disables sp_, then
	/// switches the prefab's visual state.
	/// </summary>
	void underConstruction()
	{
		isFunctional = false;
		// The prefab path is the object's zip resource folder path with "1" appended;
		// preConstruction1 and constructionComplete build the same path.
		string fileName = SCUtil.getResourceFolderPath(modelObject_.getVGObject(), kGResourceType.kGResourceTypeZip) +"1";
		if(maker == null)
		{
			GameObject kUIMaker = SCUtil.LoadGameObject(fileName);
			if(kUIMaker != null)
			{
				GameObject kUIMakerClone = GameObject.Instantiate(kUIMaker);
				kUIMakerClone.name = makerModel.GetName();
				sp_.enabled = false;
				kUIMakerClone.transform.parent = this.transform;
				kUIMakerClone.transform.localScale = Vector3.one;
				kUIMakerClone.transform.localPosition = makerModel.getAnchors();
				maker = kUIMakerClone.GetComponent< SCMakerCCB >();
			}
		}
		
		maker.changeState((int)SCMaker.kSCMakerState.kSCMakerStateUnderConstruction);
	}
	
	private void preConstruction1()
	{
		// Marks the maker-construction speed-up tutorial step done if it is not already. It then
		// records the PreConstruction1 state while posting is paused and shows that state on the
		// prefab, loading it first if needed.
		SCTutorialManager tutorialManager= SCGameState.sharedGameState(true).getTutorialManager();
		
		bool tutorialStepDone = tutorialManager.isDone(kTutorialStep.kTutorialSpeedUpMakerConsAction);
		
		SCGameState.sharedGameState(true).stopPosting();
		if(!tutorialStepDone)
			tutorialManager.setDone(kTutorialStep.kTutorialSpeedUpMakerConsAction,0.5f);
		
		setState((int)SCMaker.kSCMakerState.kSCMakerStatePreConstruction1);
		SCGameState.sharedGameState(true).resumePosting();
		isFunctional = false;
		string fileName = SCUtil.getResourceFolderPath(modelObject_.getVGObject(), kGResourceType.kGResourceTypeZip) +"1";
		if(maker == null)
		{
			GameObject kUIMaker = SCUtil.LoadGameObject(fileName);
			if(kUIMaker != null)
			{
				GameObject kUIMakerClone = GameObject.Instantiate(kUIMaker);
				kUIMakerClone.name = makerModel.GetName();
				sp_.enabled = false;
				kUIMakerClone.transform.parent = this.transform;
				kUIMakerClone.transform.localScale = Vector3.one;
				kUIMakerClone.transform.localPosition = makerModel.getAnchors();
				maker = kUIMakerClone.GetComponent< SCMakerCCB >();
				
			}
		}
		maker.changeState((int)SCMaker.kSCMakerState.kSCMakerStatePreConstruction1);
	}
	
	/// <summary>
	/// Timer body started by underConstructionScheduler; dt is the remaining construction time in
	/// seconds.
	/// </summary>
	public IEnumerator preConstruction(float dt)
	{
		yield return new WaitForSeconds(dt);
		preConstruction1();
	}
	
	public int getState()
	{
		return makerModel.getState();
	}

	/// <summary>
	/// Returns early on an unchanged state, so the delta manager only receives the maker when its
	/// state really changes.
	/// </summary>
	void setState(int state)
	{
		if (state == getState())
		{
			return;
		}
		makerModel.setState(state);
		SCDeltaManager.sharedDeltaManager(true).addObject(modelObject_, sc_kObjectType.sc_kObjectTypeMaker);
	}
	
	void preConstructionTap()
	{
	}
	
	void scaleEffectScheduler(float dt)
	{
	}

	/// <summary>
	/// Records the Completed state, marks the remove-cover tutorial step and sets isFunctional. It
	/// then loads the prefab if needed and draws any waiting outputs before switching the prefab's
	/// visual to Completed.
	/// </summary>
	public void constructionComplete(bool showParticles = true)
	{
		SCGameState.sharedGameState(true).stopPosting();
		setState((int)SCMaker.kSCMakerState.kSCMakerStateCompleted);
		SCTutorialManager tutorialManager = SCGameState.sharedGameState(true).getTutorialManager();
		if (!tutorialManager.isDone(kTutorialStep.kTutorialRemoveCoverAction))
		{
			tutorialManager.setDone(kTutorialStep.kTutorialRemoveCoverAction, 0.5f);
		}
		SCGameState.sharedGameState(true).resumePosting();
		isFunctional = true;

		if(maker == null)
		{
			GameObject kUIMaker = SCUtil.LoadGameObject(  SCUtil.getResourceFolderPath(modelObject_.getVGObject(), kGResourceType.kGResourceTypeZip) +"1");
			if(kUIMaker != null)
			{
				GameObject kUIMakerClone = GameObject.Instantiate(kUIMaker);
				kUIMakerClone.name = makerModel.GetName();
				sp_.enabled = false;
				kUIMakerClone.transform.parent = this.transform;
				kUIMakerClone.transform.localScale = Vector3.one;
				kUIMakerClone.transform.localPosition = makerModel.getAnchors();
				maker = kUIMakerClone.GetComponent< SCMakerCCB >();
			}
		}
		this.renderOutputs();
		maker.changeState((int)SCMaker.kSCMakerState.kSCMakerStateCompleted);
	}
	
	//actions

	public void handleInputOperation(SCMakerOperation makerOperation)
	{
		// A full queue only shows the localized queue-full bubble. Otherwise the resource checker
		// decides: on success the inputs are deducted and the operation queued, and on failure the
		// operation is parked in makerOperation_ and the attribute window is closed while the
		// prompt is handled.
		if (this.getEmptySlots() > 0)
		{
			//deduct altas and gems and records to database
			string operationKey = makerOperation.getKey();
			SCResourceChecker resourceMgr = new SCResourceChecker(this);
			SCGameState.sharedGameState(true).stopPosting();
			if(resourceMgr.checkResourcesAvailablity(makerOperation, "default_msg"))
			{
				//deduct item from inventory..
				Vector2 menuItemPos = maker.InputPos.position;
				// The deduction effect starts 100 units left of and 100 units above the prefab's
				// input point.
				resourceMgr.deductItemsFromInventory(makerOperation, new Vector2(menuItemPos.x - 100, menuItemPos.y + 100));
				
				SCGameState.sharedGameState(true).resumePosting();
				
				// The timer is started from the operation key before the operation is appended.
				// When the queue was empty, that operation becomes index 0, the same head that
				// scheduleMakerOperation1 later moves to the outputs.
				if ( !isScheduleRunning)
				{
					isScheduleRunning = true;
					maker.changeState((int)SCMaker.kSCMakerState.kSCMakerStateInProgress);
					SCTutorialManager tutorialManager =SCGameState.sharedGameState(true).getTutorialManager();
					kTutorialStep currentTutorialStep = (kTutorialStep)SCGameState.sharedGameState(true).getUser().getTutorialStep();
					// The bread-making tutorial step is completed only when it is the user's
					// current step and this building is the bread maker.
					if(currentTutorialStep == kTutorialStep.kTutorialBreadMakingAction && getobjectModel().getStoreKey() == Constants.KEY_BREAD_MAKER)
					{
						tutorialManager.setDone(currentTutorialStep,0.5f);
					}
					runScheduler(makerOperation.getKey());
				}
				
				//add operation
				addMakerOperation(operationKey);
				SCGameState.sharedGameState(true).resumePosting();
			}
			else
			{
				SCGameState.sharedGameState(true).resumePosting();
				makerOperation_ = makerOperation;
				SCMainController.sharedMainController(true).removeAttributeWindow(false);
			}
		}
		else
		{
			SCMainController.sharedMainController(true).addBubbleLabel(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PRODUCTION_QUEUE_FULL), this.transform.position);
			SC.Log("no slot is available");
		}
	}
	
	/// <summary>
	/// When result is true, this repeats the success path of handleInputOperation for the parked
	/// operation, starting the timer with time 0 (meaning current server time) if none runs.
	/// Posting is resumed and makerOperation_ cleared whether or not result is true.
	/// </summary>
	public override void resourceNeededCallback(bool result, int gemUsed)
	{
		if (result)
		{
			string operationKey = makerOperation_.getKey();
			
			//deduct stuffs
			SCResourceChecker resourceMgr = new SCResourceChecker(this);
			Vector2 menuItemPos = maker.InputPos.position;
			resourceMgr.deductItemsFromInventory(makerOperation_, new Vector2(menuItemPos.x - 100, menuItemPos.y + 100));
			
			
			if ( !isScheduleRunning)
			{
				isScheduleRunning = true;
				maker.changeState((int)SCMaker.kSCMakerState.kSCMakerStateInProgress);
				runScheduler(makerOperation_.getKey(), 0);
			}
			
			//add operation
			addMakerOperation (operationKey);
		}
		SCGameState.sharedGameState(true).resumePosting();
		makerOperation_ = null;
		SC.Log("Resource Needed CallBack");
	}
	
	public SCMaker getMakerModel()
	{
		return makerModel;
	}
	
	/// <summary>
	/// The duration is the product's processing time divided by the boost factor, or by 1 when not
	/// boosting. The start is time if positive, otherwise current server time, and it is saved on
	/// the model so a reload can resume. If getRemainingTime reports 30, the coroutine waits 29 s;
	/// a report of 0 or less is raised to 1 and the wait becomes 0.
	/// </summary>
	void runScheduler(string operationKey, long time = 0)
	{
		SCVGBarnProduct meta =  (SCVGBarnProduct)VGObject.getObjectForKey(operationKey);
		int boostFactor = isMakerBoosting() ? getBoostUpFactor() : 1;
		long startTimeNow = time > 0 ? time: VGGameLoader.sharedInstance().getServerTime();
		int dt = SCUtil.getRemainingTime(startTimeNow, meta.getProcessingTime() / boostFactor);
		dt = dt > 1 ? dt : 1;
		setStartTime(startTimeNow);
		if(scheduleMakerOperationCoroutine != null)
		{
			StopCoroutine(scheduleMakerOperationCoroutine);
		}
		scheduleMakerOperationCoroutine = StartCoroutine(scheduleMakerOperation((float)dt - 1));
	}
	
	/// <summary>
	/// Moves the head operation into the outputs list, then, while a slot is free, starts the timer
	/// on the new head. When the queue has emptied it instead clears the flag, zeroes the start
	/// time and shows Completed. If no slot is free, neither branch runs and isScheduleRunning
	/// keeps its value.
	/// </summary>
	public void scheduleMakerOperation1()
	{
		this.operationOutputReady(true);
		if(getEmptySlots() > 0)
		{
			ELArray operations =this.getMakerOperations();
			if(operations != null && operations.count() > 0)
			{
				SCMakerOperationModel operationModel =(SCMakerOperationModel)operations.getValueAtIndex(0);
				// runScheduler is called without a time, so the next operation starts from current
				// server time.
				this.runScheduler(operationModel.getMetaId());
				SC.Log("run schedule on next operation");
			}
			else
			{
				isScheduleRunning = false;
				setStartTime(0);
				maker.changeState((int)SCMaker.kSCMakerState.kSCMakerStateCompleted);
				SC.Log("all operations completed");
			}
		}

	}
	/// <summary>
	/// Coroutine started by runScheduler; it waits dt seconds and then completes the current
	/// operation.
	/// </summary>
	public IEnumerator scheduleMakerOperation(float dt)
	{
		yield return new WaitForSeconds(dt);
		scheduleMakerOperation1();
	}

	public long getStartTime()
	{
		return makerModel.getStartTime();
	}
	
	/// <summary>
	/// Every start-time write queues the maker on the delta manager so it is synced.
	/// </summary>
	public void setStartTime(long time)
	{
		makerModel.setStartTime(time);
		SCDeltaManager.sharedDeltaManager(true).addObject(modelObject_, sc_kObjectType.sc_kObjectTypeMaker);
	}
	
	public ELArray getMakerOutPuts()
	{
		return SCGameState.sharedGameState(true).getMakerOutputManager().getMakerOutputs(makerModel.getClientId());
	}
	
	public ELArray getMakerOperations()
	{
		return SCGameState.sharedGameState(true).getMakerOperationManager().getMakerOperations(makerModel.getClientId());
	}
	
	/// <summary>
	/// A stored value of zero or less, or one above the total, is replaced by 2. For example, 0 or
	/// 7 with 4 total slots both give 2, while 3 gives 3.
	/// </summary>
	public int getAvailableSlots()
	{
		int availableSlots = makerModel.getAvailableSlots();
		if (availableSlots <= 0 || availableSlots > makerModel.getTotalSlots())
		{
			availableSlots = 2;
		}
		return availableSlots;
	}
	
	public void addSlot()
	{
		makerModel.addSlot();
		SCDeltaManager.sharedDeltaManager(true).addObject(modelObject_,sc_kObjectType.sc_kObjectTypeMaker);
	}
	
	public bool canAddSlot()
	{
		return makerModel.canAddSlot();
	}
	
	public SCVGSlotsInfo getSlotInfoForIndex(int index)
	{
		return this.makerModel.getSlotInfoForIndex(index);
	}
	
	/// <summary>
	/// Available slots minus queued operations, with a null list counted as empty. For example, 3
	/// available and 2 queued gives 1. The result can be zero or negative, so callers test for &gt;
	/// 0.
	/// </summary>
	public int getEmptySlots()
	{
		ELArray makerOperations = this.getMakerOperations();
		if (makerOperations == null)
		{
			return this.getAvailableSlots();
		}
		else
		{
			return this.getAvailableSlots() - makerOperations.count();
		}
	}

	/// <summary>
	/// Builds the operation record: order_id is the last queued operation's order_id plus one, or 1
	/// for an empty queue. cid is the client id for the current game mode. A boost factor is stored
	/// (the product's factor while boosting, otherwise 1) so later timing divides by the factor in
	/// force when the operation was queued.
	/// </summary>
	public void addMakerOperation(string operationKey)
	{
		SoundManager.sharedSoundManager(true).playMakerEffect(modelObject_.getStoreKey(), "Queue");

		SCMakerOperationModel operationModel1 = new SCMakerOperationModel();

		ELMap map = new ELMap();
		
		ELArray operations = getMakerOperations();
		if (operations != null && operations.count()>0)
		{
			SCMakerOperationModel lastOperation = (SCMakerOperationModel)operations.getValueAtIndex(operations.count()-1);
			map.setKeyValue("order_id",new ELInt(lastOperation.getOrderId() + 1));
		}
		else
		{
			map.setKeyValue("order_id", new ELInt(1));
		}
		
		bool isNeighbor = SCGameState.sharedGameState(true).getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor;
		String cid = SCGameState.sharedGameState(true).getClientId(isNeighbor);
		
		map.setKeyValue("cid", new ELString(cid));
		
		map.setKeyValue("maker_id", new ELString(makerModel.getClientId()));
		
		map.setKeyValue("meta_id", new ELString(operationKey));
		
		//boost up factor
		if (modelObject_ != null && ((SCMaker)modelObject_).isMakerBoosting())
		{
			SCVGMakerProduct vgModel = (SCVGMakerProduct)modelObject_.getVGObject();
			// If the maker is boosting but has no product object, no boostUpFactor key is written.
			if (vgModel != null)
			{
				map.setKeyValue("boostUpFactor", new ELInt(vgModel.getBoostUpFactor()));
			}
		}
		else
		{
			map.setKeyValue("boostUpFactor", new ELInt(1));
		}
		
		operationModel1.populate(map);
		SCGameState.sharedGameState(true).getMakerOperationManager().addSlotOperation(operationModel1,true);
	}
	
	/// <summary>
	/// Output records number themselves like operations: one past the last output's order_id, or 1.
	/// They keep only cid, maker_id and meta_id, and the icons are redrawn straight after the add.
	/// </summary>
	public void addMakerOutput(SCMakerOperationModel operationModel1)
	{
		SCMakerOperationModel operationModel = new SCMakerOperationModel();

		ELMap map = new ELMap();
		ELArray outputs = getMakerOutPuts();
		if (outputs != null && outputs.count()>0)
		{
			SCMakerOperationModel lastOperation = (SCMakerOperationModel)outputs.getValueAtIndex(outputs.count()-1);
			map.setKeyValue("order_id",new ELInt(lastOperation.getOrderId() + 1));

		}
		else
		{
			map.setKeyValue("order_id", new ELInt(1));
		}
		
		bool isNeighbor =  SCGameState.sharedGameState(true).getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor;
		
		String cid =  SCGameState.sharedGameState(true).getClientId(isNeighbor);
		
		map.setKeyValue("cid", new ELString(cid));
		
		map.setKeyValue ("maker_id", new ELString(makerModel.getClientId()));
		
		map.setKeyValue("meta_id", new ELString(operationModel1.getMetaId()));
		
		operationModel.populate(map);
		SCGameState.sharedGameState(true).getMakerOutputManager().addOutput(operationModel,true);
		
		//add outputs
		this.renderOutputs();
	}
	
	/// <summary>
	/// The manager is given only this maker's client id; operationOutputReady calls this right
	/// after copying the head operation to the outputs.
	/// </summary>
	public void deleteMakerOperation()
	{
		SCGameState.sharedGameState(true).getMakerOperationManager().deleteOperation(makerModel.getClientId());
	}
	
	public void deleteMakerOutput()
	{
		SCGameState.sharedGameState(true).getMakerOutputManager().deleteOutput(makerModel.getClientId());
	}
	
	/// <summary>
	/// Does nothing when the queue is null or empty. Otherwise it takes the operation at index 0,
	/// completes the speed-up-bread tutorial step when it is current and this is the bread maker,
	/// and then copies that operation to the outputs before deleting it from the queue.
	/// </summary>
	public void operationOutputReady(bool isGameRunning = false)
	{
		//delete current operation data
		ELArray operations = getMakerOperations();
		if (operations == null || operations.count() == 0)
		{
			return;
		}
		SCMakerOperationModel operationModel = (SCMakerOperationModel)operations.getValueAtIndex(0);
		long curServerTime = VGGameLoader.sharedInstance().getServerTime();
		long processingTimeNow = ((SCVGOperationProduct) VGObject.getObjectForKey(operationModel.getMetaId())).getProcessingTime() / operationModel.getBoostUpFactor() ;
		int remianingTime = SCUtil.getRemainingTime(getStartTime(), (int)processingTimeNow);
		//Tutorial if needed.
		SCTutorialManager tutorialManager = SCGameState.sharedGameState(true).getTutorialManager();
		kTutorialStep currentTutorialStep = (kTutorialStep)SCGameState.sharedGameState(true).getUser().getTutorialStep();
		SCGameState.sharedGameState(true).stopPosting();
		if (currentTutorialStep == kTutorialStep.kTutorialSpeedUpBreadAction && getobjectModel().getStoreKey() == Constants.KEY_BREAD_MAKER)
		{
			//Tutorial Completion
			tutorialManager.setDone(currentTutorialStep,0.5f);
		}
		
		SCGameState.sharedGameState(true).stopPosting();
		addMakerOutput(operationModel);
		deleteMakerOperation();
		SCGameState.sharedGameState(true).resumePosting();
	}

	
	/// <summary>
	/// Collects the first output: storage must accept the product's output count, with the effect
	/// placed 30 right and 50 up. Only then does it award tools and any positive completion XP,
	/// play particles, delete the output and redraw. The return value tells the caller whether
	/// storage took the item.
	/// </summary>
	public bool collectOutput()
	{
		SCMakerOperationModel operationModel = (SCMakerOperationModel)getMakerOutPuts().getValueAtIndex(0);
		
		SCVGOperationProduct modelObj = (SCVGOperationProduct)VGObject.getObjectForKey(operationModel.getMetaId());
		
		Vector2 pos = this.transform.position;
		string metaId = operationModel.getMetaId();
		SCGameState.sharedGameState(true).stopPosting();
		bool flag = SCCentralStorageWrapper.sharedStorageWrapper(true).checkAndAddItem(operationModel.getMetaId(),modelObj.getOutputCount(),new Vector2(pos.x + 30 ,pos.y +50),true);
		if( flag)
		{
			SCMainController.sharedMainController(true).checkAndGenerateTool(new Vector2(pos.x + 30 ,pos.y +50));
			int xpGained = modelObj.getCompletionXp();
			if(xpGained > 0)
			{
				SCLevelController.sharedSCLevelController(true).updateExperienceLevel(xpGained,new Vector3(pos.x - 100 ,pos.y,0));
			}
			SCParticlesManager.Instance.PlayMakerCollectionParticles(this.transform.position);
			deleteMakerOutput();
            this.renderOutputs();
			SCControlLayer.Instance.Tutorial_Arrow.HidePopUp();
			SCGameState.sharedGameState(true).getTutorialManager().setDone(kTutorialStep.kTutorialTruckReturnWaitAction,1.0f);
		}
		SCGameState.sharedGameState(true).resumePosting();
		return flag;
	}
	
	
	public long getCreationTime()
	{
		return ((SCMaker)modelObject_).getCreationTime();
	}
	
	/// <summary>
	/// Changing the creation time shifts the remaining construction time that Initialize and
	/// checkPreConstruction compute.
	/// </summary>
	public void setCreationTime(long time)
	{
		((SCMaker)modelObject_).setCreationTime(time);
		SCDeltaManager.sharedDeltaManager(true).addObject(modelObject_, sc_kObjectType.sc_kObjectTypeMaker);
	}
	
	public void setBoostUpStartUpTime(long time)
	{
		((SCMaker)modelObject_).setBoostUpStartTime(time);
		SCDeltaManager.sharedDeltaManager(true).addObject(modelObject_, sc_kObjectType.sc_kObjectTypeMaker);
	}
	
	public int getConstructionTime()
	{
		return ((SCMaker)modelObject_).getConstructionTime();
	}
	
	public int getBoostUpFactor()
	{
		return ((SCMaker)modelObject_).getBoostUpFactor();
	}
	
	public bool isMakerBoosting()
	{
		return ((SCMaker)modelObject_).isMakerBoosting();
	}
	
	/// <summary>
	/// Runs once construction is complete or the stored state is Completed. Walking the queue, it
	/// adds each operation's boosted processing time to a running total measured from the stored
	/// start time, so every finished operation is moved to the outputs. The first unfinished one
	/// restarts the timer unless a timer is already running.
	/// </summary>
	public void populateSlotsFromServer()
	{
		if (!this.isConstructionComplete() && this.getState() != (int)SCMaker.kSCMakerState.kSCMakerStateCompleted)
		{
			return;
		}
		underConstructionScheduler();
		//Start new operations if slot is still available
		
		long curServerTime = VGGameLoader.sharedInstance().getServerTime();
		ELArray makerOps = getMakerOperations();
		long totalTimeElapsed = 0;
		if (makerOps != null && makerOps.count() > 0)
		{
			int numberOfSlotsCurrentlyFilled = makerOps.count();
			if (numberOfSlotsCurrentlyFilled > 0)
			{
				for (int i=0; i < numberOfSlotsCurrentlyFilled; i++)
				{
					SCMakerOperationModel opModel = (SCMakerOperationModel)makerOps.getValueAtIndex(i);
					SCVGOperationProduct vgModel = (SCVGOperationProduct)VGObject.getObjectForKey(opModel.getMetaId());
					
					totalTimeElapsed += vgModel.getProcessingTime() / opModel.getBoostUpFactor();
					int rtEst = SCUtil.getRemainingTime(getStartTime(), (int)totalTimeElapsed);
					// operationOutputReady removes the head, so stepping i back and shrinking the
					// count keeps the loop on the new head. The stored start time is not changed,
					// so the running total still measures from it.
					if (rtEst < 0)
					{
						operationOutputReady();
						i--;
						numberOfSlotsCurrentlyFilled--;
					}
					else if (isScheduleRunning)
					{
						break;
					}
					else
					{
						isScheduleRunning = true;
						maker.changeState((int)SCMaker.kSCMakerState.kSCMakerStateInProgress);
						// The start time is back-dated by the part of this operation already done.
						// For example, a 40 s operation with 20 s left gets start = now - 20, so
						// its timer resumes with those 20 s.
						runScheduler(opModel.getMetaId(), curServerTime-(vgModel.getProcessingTime()/opModel.getBoostUpFactor() - rtEst));																	
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Destroys the previous icon node before drawing, and only hides the background when the
	/// outputs list is null or empty. Icons are 25x scale sprites on the Items sorting layer with
	/// order 2, each named after its index.
	/// </summary>
	public void renderOutputs()
	{
		if(outputNode != null)
		{
			Destroy(outputNode);
		}
		ELArray temp = this.getMakerOutPuts();
		if(temp != null)
		{
			int count = temp.count();
			if(count > 0)
			{
				outputNode = new GameObject("Maker Outputs");
				outputBackgroud.SetActive(true);
				outputBackgroud.transform.localPosition = makerModel.getOutputLocation();
				outputNode.transform.parent = this.transform;
				outputNode.transform.localPosition = makerModel.getOutputLocation();
				// Icons are grouped in sets of five, walked from the highest index down. With 7
				// outputs there are 2 sets: the first covers indexes 6 to 2, and the second starts
				// at index 1 with k preset to 3.
				int numberOfSets = count / 5;
				if(count % 5 != 0)		//hack for remainder.. alwayz 1 more row will b required for remaining images..
				{
					numberOfSets++;
				}
				for(int j=0; j<numberOfSets; j++)
				{
					int i = count - (5*j)-1;
					int k =0;
					if(i<5)
					{
						k = (4-i);
					}
					for(int index = i; index >= i-4; index--)
					{
						k++;
					
						String imagePath =SCUtil.getThumnailImagePath(((SCMakerOperationModel)temp.getValueAtIndex(index)).getMetaId());
						GameObject outputObject = new GameObject("OutPut" + index);
						outputObject.transform.parent = outputNode.transform;
						outputObject.transform.localScale = new Vector3(25,25,25);
						#region SetImage
						SpriteRenderer outputSprite = outputObject.AddComponent(typeof(SpriteRenderer)) as SpriteRenderer;
						
						
						outputSprite.sprite = SCUtil.LoadSprite(imagePath);
						outputSprite.sortingLayerName = "Items";
						outputSprite.sortingOrder = 2;
						#endregion
						Vector2 imagePosition = new Vector2(0,0);
						switch (k) {
						case 1:
							imagePosition = new Vector2(0,0);
							break;
						case 2:
							imagePosition = new Vector2(0,0);
							break;
						case 3:
							imagePosition = new Vector2(0,0);
							break;
						case 4:
							imagePosition = new Vector2(0,0);
							break;
						case 5:
							imagePosition = new Vector2(0,0);
							break;
						default:
							break;
						}
						
						outputObject.transform.localPosition = imagePosition;
						// The last set can hold fewer than five icons, and this stops it at index
						// 0 instead of reading negative indexes.
						if(index==0) break;
					}
				}
				SortingGroup sortingGroup = GetComponent<SortingGroup>();
				sortingGroup.sortingOrder = sortingGroup.sortingOrder + 1;
				sortingGroup.sortingOrder = sortingGroup.sortingOrder - 1;
			}
			else
			{
				outputBackgroud.SetActive(false);
			}
		}
		else
		{
			outputBackgroud.SetActive(false);
		}
	}
	
	//Analytics
	public string populateLogInfoAngReturnBuyingEventKey(ELMap map)
	{
		SCObject objModel = modelObject_;
		ELString logMessage = new ELString(objModel.getStoreKey());
		SCVGGridProduct gridProduct = (SCVGGridProduct)objModel.getVGObject();
		kGPremiumItemType priceType = SCUtil.getBuyCurrencyType(gridProduct);
		ELInt actionCost = new ELInt(gridProduct.getBuyBucketForCurrency((int)priceType).getValue());
		return "";
	}
	
	public bool isConstructionComplete()
	{
		return isFunctional;
	}
	
	/// <summary>
	/// A finished building completes the current operation at once. During construction it stops
	/// the pending timer and enters PreConstruction1, then back-dates the creation time by the full
	/// construction time so no construction time remains after a reload.
	/// </summary>
	public override void speedUpCurrentProcess()
	{
		if (this.isConstructionComplete())
		{
			scheduleMakerOperation1();
			return ;
		}
		if (this.preConstructionCoroutine != null)
		{
			StopCoroutine(preConstructionCoroutine);
		}
		this.preConstruction1();
		
		long time = VGGameLoader.sharedInstance().getServerTime();
		this.setCreationTime(time - this.getConstructionTime());
	}
	
	/// <summary>
	/// A newly created maker starts its construction timer and reports the maker-placing quest
	/// action before the base class applies the move.
	/// </summary>
	public override void confirmMoveModelAndUIObjectToLoction(GridPoint loc, Vector2 pixelPoint,bool isInventory)
	{
		if(isNewCreation_)
		{
			underConstructionScheduler();
			SCGameState.sharedGameState(true).getQuestManager().performQuestAction(sc_kQuestAction.sc_kQuestActionMakerPlacing, modelObject_.getStoreKey(), 1);
		}
		base.confirmMoveModelAndUIObjectToLoction(loc, pixelPoint,isInventory);
	}
	
	/// <summary>
	/// Stops the operation timer and clears both the flag and the handle, so a later runScheduler
	/// call starts a fresh chain.
	/// </summary>
	private void unscheduleSelectors()
	{
		isScheduleRunning = false;
		if(scheduleMakerOperationCoroutine != null)
		{
			StopCoroutine(scheduleMakerOperationCoroutine);
			scheduleMakerOperationCoroutine = null;
		}
	}

	/// <summary>
	/// Finishes construction immediately when the state is UnderConstruction and no construction
	/// time is left. Any pending construction coroutine is stopped so preConstruction1 is not
	/// entered a second time.
	/// </summary>
	public void checkPreConstruction()
	{
		if(getState() == (int)SCMaker.kSCMakerState.kSCMakerStateUnderConstruction)
		{
			long createTime = getCreationTime();
			int constTime = getConstructionTime();
			
			int remainingTime = SCUtil.getRemainingTime(createTime, constTime);
			
			if(remainingTime <= 0)
			{
				if(preConstructionCoroutine != null)
				{
					StopCoroutine(preConstructionCoroutine);
				}
				preConstruction1();
			}
		}
	}
	
	/// <summary>
	/// Unity calls this on focus changes; on regaining focus, construction and the production queue
	/// are brought up to current server time.
	/// </summary>
	void OnApplicationFocus(bool hasFocus)
	{
		if (hasFocus)
		{
			checkPreConstruction();
			populateSlotsFromServer();
		}
	}
	
}
