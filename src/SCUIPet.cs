/*
 * Runs one pet on the farm grid: it picks actions from energy-banded probability tables, walks the
 * pet cell by cell to random points around its pet house, and plays Spine animations for each
 * action. Control loops through performNextAction, getNextAction and executeNextAction, then
 * either walks (calculateNewPathAndWalk, startMovement, then popStepAndAnimate chained by tween
 * completions until the path ends in a stand) or plays a looped animation whose completions feed
 * playScheduledAnimation until the loop count runs out and the next action is chosen.
 * runningMode_, ignoreGridObjects_, the path fields and the loop counters are shared between these
 * stages. setParentDelegate must supply the house before any area or feed method runs, and
 * startCCBAnimation creates the animation node and starts the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Spine;
using Spine.Unity;


public class SCUIPet : SCUIAnimal
{
	/// <summary>
	/// State names passed to the animation node; animationName_ is compared against ANIMATION_EAT
	/// to detect the end of a meal.
	/// </summary>
	public const string ANIMATION_SIT 		= "Sitting";
	public const string ANIMATION_EAT 		= "Eating";
	public const string ANIMATION_STAND 	= "Standing";
	public const string ANIMATION_KNEAD 	= "Kneading";
	public const string ANIMATION_SNIFF 	= "Sniffing";
	public const string ANIMATION_SLEEP 	= "Sleeping";
	public const string ANIMATION_RUN_BACK	= "Run Back";
	public const string ANIMATION_WALK_BACK     	= "Walk Back";
	public const string ANIMATION_RUN_FRONT         = "Run Front";
	public const string ANIMATION_WALK_FRONT        = "Walk Front";
	
	#region -- Private Attributes --
	
	/// <summary>
	/// Number of times animationName_ has been started for the current action;
	/// playScheduledAnimation compares it with animationLoop_ and resets it to zero before each new
	/// action.
	/// </summary>
	private int currentAnimCount_ = 0;
	private string animationName_;
	
	/// <summary>
	/// Assigned only in startCCBAnimation; most callers check it for null, but adjustAnimDirection
	/// dereferences it directly and relies on playWalkAnimation's check.
	/// </summary>
	private SCAnimalAnimationUI animalAnimationNode_ = null;
	
	
	/// <summary>
	/// getAreaPoint gives up on random cells once its attempt counter passes this value and falls
	/// back to the house location.
	/// </summary>
	private const int MAX_INVALID_LIMIT = 15;
	private const int ANIM_ACTION_TAG   = 9999;

	/// <summary>
	/// Horizontal scale (1 or -1) applied while eating so the pet faces its bowl; set by
	/// getFeedDestinationPoint.
	/// </summary>
	int eatingDirection_ = 1;
	
	GameObject petRef_;
	
	public MeshRenderer meshRenderer;
	public SkeletonAnimation skeletonAnimation;
	
	private SCUIPetHouse         petHouseRefObj_ = null;
	
	/// <summary>
	/// Passed to the path finder and the grid validity check; once set it stays set until
	/// calculateNewPathAndWalk or rushToHouse clears it, so a fallback in getAreaPoint also loosens
	/// the following path search.
	/// </summary>
	bool ignoreGridObjects_ = false;
	private sc_kPetDestination petDestination_;
	
	/// <summary>
	/// Bowl chosen by performFeedAction; it sets the offset of the feeding cell and is passed back
	/// to the house when the bowl is updated.
	/// </summary>
	private sc_kPetBowl associatedBowl_;
	
	Coroutine startMovementCoroutine;
	
	/// <summary>
	/// Cleared by getNextAction when it decides to send the pet to eat and restored when the eat
	/// loop ends, so taps and rushToHouse are ignored in between.
	/// </summary>
	private bool canBetouched_ = true;
	
	#endregion
    /// <summary>
    /// Remaining path steps as SCPoint values; steps are taken from the end of the list, one per
    /// tween.
    /// </summary>
    private ELArray paths_ = null;
    private SCPathFinderManager pathFinder_ = null;

    public GameObject SleepEffect;
	public bool isSleepingNow = false;

	/// <summary>
	/// Repeat limit for the current action: with a value of n, the animation is started n + 1 times
	/// before the next action is picked.
	/// </summary>
	int animationLoop_ = 0;
	/// <summary>
	/// Selects running speed and run animations; while set, taps only play a sound.
	/// </summary>
	bool runningMode_ = false;
	/// <summary>
	/// Set when rushToHouse runs in running mode and cleared when the path ends, so a second call
	/// during the run is ignored.
	/// </summary>
	bool whistleActionInProgress_ = false;
	
	private GridPoint endPoint_;
	private GridPoint startPoint_;
	
	private GridPoint previousLocation;
	private GridPoint newLocation;
	
	/// <summary>
	/// Puts all movement, animation and feeding state in its idle form; Initialize applies the same
	/// values again after base initialization.
	/// </summary>
	public SCUIPet(SCPet model, Vector3 position)
		: base(model, position)
	{
		paths_ = null;
		animationLoop_ = 0;
		pathFinder_ = null;
		canBetouched_ = true;
		eatingDirection_ = 1;
		runningMode_ = false;
		currentAnimCount_ = 0;
		petHouseRefObj_ = null;
		ignoreGridObjects_ = false;
		animalAnimationNode_ = null;
		whistleActionInProgress_ = false;
		
		endPoint_ = new GridPoint(0, 0);
		startPoint_ = new GridPoint(0, 0);
		
		associatedBowl_ = sc_kPetBowl.sc_kPetBowlNone;
	}

    public override void Initialize(SCObject pModelObject, Vector2 position, int ZIndexOffset = 5041)
    {
        base.Initialize(pModelObject, position, ZIndexOffset);

        paths_ = null;
        animationLoop_ = 0;
        canBetouched_ = true;
        eatingDirection_ = 1;

        runningMode_ = false;
        currentAnimCount_ = 0;
        petHouseRefObj_ = null;
        ignoreGridObjects_ = false;
        animalAnimationNode_ = null;
        whistleActionInProgress_ = false;

        endPoint_ = new GridPoint(0, 0);
        startPoint_ = new GridPoint(0, 0);

        associatedBowl_ = sc_kPetBowl.sc_kPetBowlNone;
    }
	/// <summary>
	/// Records which bowl the pet eats from and stamps the feed time with server time; the model is
	/// queued in the delta manager so the change is saved. The eat flag itself is set elsewhere.
	/// </summary>
	public void performFeedAction(sc_kPetBowl bowlPos)
	{
		associatedBowl_ = bowlPos;
		
		long serverTime = VGGameLoader.sharedInstance().getServerTime();
		((SCPet)modelObject_).setFeedTime(serverTime);
		SCDeltaManager.sharedDeltaManager().addObject(modelObject_, sc_kObjectType.sc_kObjectTypePets);
	}
	
	#region -- Position & Movement Related Method --
	
	/// <summary>
	/// Builds the path from startPoint_ to endPoint_, which callers set first. A pet heading to
	/// food ignores grid objects. If no path is found, the search is retried once with grid objects
	/// ignored. A path that is still null makes popStepAndAnimate end at once with a stand.
	/// </summary>
	public void startMovement(bool isfeed)
	{
		if (((SCPet)modelObject_).getEatFlag() == true)
		{
			ignoreGridObjects_ = true;
		}
		
		pathFinder_ = new SCPathFinderManager();
		paths_ = pathFinder_.getPathR(isfeed, startPoint_, endPoint_, ignoreGridObjects_);
		
		if (paths_ == null)
		{
			ignoreGridObjects_ = true;
			paths_ = pathFinder_.getPathR(isfeed, startPoint_, endPoint_, ignoreGridObjects_);
		}
		
		popStepAndAnimate();
	}

    /// <summary>
    /// Advances the pet one cell per call. The tween's completion calls this method again, so the
    /// calls chain until the list is empty; the end branch then resets movement state, plays Stand,
    /// which restarts the action loop, and queues the final location for saving.
    /// </summary>
    public void popStepAndAnimate()
    {
        if (paths_ == null || paths_.count() == 0)
        {
            stopCurrentAnimation();
            if (animalAnimationNode_ != null)
            {
                animalAnimationNode_.changeState("");
            }

            reOrder(6035);

            whistleActionInProgress_ = false;
            runningMode_ = false;
            currentAnimCount_ = 0;
            animationLoop_ = 0;

            playAnimation(ANIMATION_STAND);
            SCPet _pet = (SCPet)getobjectModel();
            // Posting is paused around the delta add and resumed right after.
            SCGameState.sharedGameState().stopPosting();
            SCDeltaManager.sharedDeltaManager().addObject(_pet, sc_kObjectType.sc_kObjectTypePets);
            SCGameState.sharedGameState().resumePosting();
            return;
        }

        SCPet model = (SCPet)getobjectModel();
        GridPoint currentLocation = model.getLocation();
        // The last element is the next step, so the list holds the route in reverse.
        int popIndex = paths_.count() - 1;
        SCPoint point = (SCPoint)paths_.getValueAtIndex(popIndex);
        GridPoint destinationPoint = new GridPoint((int)point.x, (int)point.y);
        Vector2 nextPoint = SCSettings.GetPositionAtGridPoint(destinationPoint);
        SCVGPetProduct product = (SCVGPetProduct)model.getVGObject();
        float speed = product.getWalkingSpeed();

        if (runningMode_)
        {
            speed = product.getRunningSpeed();
        }

        /// Going diagonally
        if (currentLocation.x != destinationPoint.x && currentLocation.y != destinationPoint.y)
        {
            // A diagonal step covers more ground, so the speed is reduced: a walking speed of 2
            // becomes about 1.54 and the step lasts about 0.65 s instead of 0.5 s.
            speed = speed / 1.3f;
        }
        bool changeSortingOrder = (destinationPoint.x != currentLocation.x || destinationPoint.y != currentLocation.y);

        // For steps toward lower or equal x and y, or toward lower x and higher y, reOrder runs
        // before the model moves and is not repeated; for every other step that changes the cell
        // it runs after setLocation.
        if ((destinationPoint.x <= currentLocation.x && destinationPoint.y <= currentLocation.y) ||
            (destinationPoint.x < currentLocation.x && destinationPoint.y > currentLocation.y))
        {
            changeSortingOrder = false;
            reOrder(6035);
        }

        playWalkAnimation(destinationPoint);
        // The model's location jumps to the target cell when the tween starts, so a tween
        // cancelled mid-step leaves the model at the target while the sprite sits between cells.
        model.setLocation(destinationPoint);
        SCPetsGridController.sharedSCPetsGridController().moveSCUIObjectInObjectAreaGrid(model.getClientId(), model.getPrevLocation(), model.getLocation());

        if (changeSortingOrder == true)
        {
            reOrder(6035);
        }

        // Speed is converted to tween seconds: speed 4 gives 0.25 s per step, and zero or negative
        // speed falls back to 1 s.
        float playSpeed = (speed <= 0) ? 1f : 1f / speed;

        LeanTween.move(gameObject, nextPoint, playSpeed)
            .setOnComplete(
                () =>
                {
                    popStepAndAnimate();
                })
            .setOnUpdate(
                (float dt) =>
                {
                    // Each tween frame copies zIndex_ to the Spine renderer so the draw order
                    // follows reOrder while the pet moves.
                    meshRenderer.sortingOrder = zIndex_;
                });

        /// Remove last
        paths_.deleteValueAtIndex(popIndex);
    }

    /// <summary>
    /// Chooses walk or run and front or back from the dominant axis of the step. Only a step toward
    /// lower x mirrors the pet (scale -1); steps along y always use scale 1. Ties go to the y
    /// branch: (1, 1) gives front, and (-1, -1) gives back unmirrored.
    /// </summary>
    public void playWalkAnimation(GridPoint destinationPoint)
    {
        if (animalAnimationNode_ == null)
        {
            return;
        }

        string currentState = animalAnimationNode_.getCurrentState();
        GridPoint currentLocation = ((SCPet)modelObject_).getLocation();
        int dirX = destinationPoint.x - currentLocation.x;
        int dirY = destinationPoint.y - currentLocation.y;

        string nextAnimationState = "";

        if (Math.Abs(dirX) > Math.Abs(dirY))
        {
            if (dirX > 0)
            {
                nextAnimationState = (runningMode_) ? ANIMATION_RUN_FRONT : ANIMATION_WALK_FRONT;
                adjustAnimDirection(1, nextAnimationState);
            }
            else
            {
                nextAnimationState = (runningMode_) ? ANIMATION_RUN_BACK : ANIMATION_WALK_BACK;
                adjustAnimDirection(-1, nextAnimationState);
            }
        }
        else
        {
            if (dirY > 0)
            {
                nextAnimationState = (runningMode_) ? ANIMATION_RUN_FRONT : ANIMATION_WALK_FRONT;
                adjustAnimDirection(1, nextAnimationState);
            }
            else
            {
                nextAnimationState = (runningMode_) ? ANIMATION_RUN_BACK : ANIMATION_WALK_BACK;
                adjustAnimDirection(1, nextAnimationState);
            }
        }
    }
    /// <summary>
    /// Sets the facing first, then restarts the animation only when the state changes, so
    /// consecutive steps in one direction keep a single walk cycle running.
    /// </summary>
    public void adjustAnimDirection(int scale, string name)
    {
        string currentAnim = animalAnimationNode_.getCurrentState();
        transform.localScale = new Vector3(scale, 1f, 1f);

        if (currentAnim.Equals(name) == false)
        {
            stopCurrentAnimation();
            animalAnimationNode_.changeState(name);
        }
    }
	
	public void startMovingAction()
	{
		StartCoroutine(calculateNewPathAndWalk());
	}
	
	/// <summary>
	/// Picks the target by priority: the feeding cell when the eat flag is set, otherwise the
	/// playing or resting area according to petDestination_. All the work happens before the first
	/// yield, so the path starts in the same frame StartCoroutine is called.
	/// </summary>
	public IEnumerator calculateNewPathAndWalk()
	{
		SCPet model = (SCPet)modelObject_;
		bool isFeed = false; 
		GridPoint destinationPoint = new GridPoint(0, 0);
		
		// Each new trip starts with grid objects respected; getAreaPoint or startMovement may set
		// the flag again.
		ignoreGridObjects_ = false;
		
		if (model.getEatFlag() == true)
		{
			destinationPoint = getFeedDestinationPoint();
			isFeed = true;
		}
		else if (petDestination_ == sc_kPetDestination.sc_kPetDestinationPlayingArea)
		{
			destinationPoint = getPlayingAreaPoint();
		}
		else
		{
			destinationPoint = getRestingAreaPoint();
		}
		
		startPoint_ = ((SCPet)modelObject_).getLocation();
		endPoint_ = destinationPoint;
		
		startMovement(isFeed);
		yield return null;
	}

	/// <summary>
	/// Offsets the house location along one axis by 3 minus the bowl's integer value and records
	/// which way the pet must face. Example: with a bowl value of 1 and a FrontLeft house at (40,
	/// 30), the target is (40, 28) with eatingDirection_ -1. Other orientations return the house
	/// location and leave eatingDirection_ unchanged.
	/// </summary>
	public GridPoint getFeedDestinationPoint()
	{
		GridPoint destinationPoint = petHouseRefObj_.getObjectLocation();
		sc_kObjectOrientation orientation = ((SCPetHouse)petHouseRefObj_.modelObject_).getOrientation();
		int destinationAdjustmentFactor = 3 - (int)associatedBowl_;
		
		if (orientation == sc_kObjectOrientation.sc_kObjectOrientationFrontLeft ||
			orientation == sc_kObjectOrientation.sc_kObjectOrientationFrontRight)
		{
			if (orientation == sc_kObjectOrientation.sc_kObjectOrientationFrontLeft)
			{
				eatingDirection_ = -1;
				destinationPoint = new GridPoint(destinationPoint.x, destinationPoint.y - destinationAdjustmentFactor);
			}
			else
			{
				eatingDirection_ = 1;
				destinationPoint = new GridPoint(destinationPoint.x - destinationAdjustmentFactor, destinationPoint.y);
			}
		}
		else if (orientation == sc_kObjectOrientation.sc_kObjectOrientationRearLeft ||
				orientation == sc_kObjectOrientation.sc_kObjectOrientationRearRight)
		{
			if (orientation == sc_kObjectOrientation.sc_kObjectOrientationRearLeft)
			{
				eatingDirection_ = 1;
				destinationPoint = new GridPoint(destinationPoint.x - destinationAdjustmentFactor, destinationPoint.y);
			}
			else
			{
				eatingDirection_ = -1;
				destinationPoint = new GridPoint(destinationPoint.x, destinationPoint.y - destinationAdjustmentFactor);
			}
		}
		return destinationPoint;
	}
		
	/// <summary>
	/// Sends the pet to a random resting cell. It does nothing while a run is in progress or while
	/// the pet is heading to food. Cooling-time XP is granted on the way, and its result is ignored
	/// here. Movement starts only if the game state finds the house model for the pet's type and
	/// habitat.
	/// </summary>
	public void rushToHouse(bool shouldRun = false)
	{
		if (modelObject_ == null || whistleActionInProgress_ == true || canBetouched_ == false)
		{
			return;
		}
		
		if (shouldRun == true)
		{
			runningMode_ = true;
			whistleActionInProgress_ = true;
		}
		
		ignoreGridObjects_ = false;
		
		awardCoolingTimeRewards();
		
		stopCurrentAnimation();
		
		if (animalAnimationNode_ != null)
		{
			animalAnimationNode_.changeState("");
		}
		
		SCPet model = (SCPet)getobjectModel();
		Vector3 modelPoint = SCSettings.GetPositionAtGridPoint(new GridPoint(model.getLocation().x, model.getLocation().y));

		string habitateCid = model.getHabitateCid();
		SCPetHouse petHouse = SCGameState.sharedGameState().getPetManager().getHouseModel(model.getAnimalType(), habitateCid);

		if (petHouse != null)
		{
			GridPoint destination = getRestingAreaPoint();
			
			startPoint_ = model.getLocation();
			endPoint_ = new GridPoint(destination.x, destination.y);
			
			// Clamps the target into the grid: x in 0..84 and y in 0..70.
			if (endPoint_.x < 0)
			{
				endPoint_.x = 0;
			}
			if (endPoint_.x >= 85)
			{
				endPoint_.x = 84;
			}
			
			if (endPoint_.y < 0)
			{
				endPoint_.y = 0;
			}
			if (endPoint_.y >= 71)
			{
				endPoint_.y = 70;
			}

			startMovement(false);
		}
	}

	/// <summary>
	/// A newly placed pet walks (not runs) to its resting area.
	/// </summary>
	public void petPlacementSuccess()
	{
		rushToHouse(false);
	}
	
	/// <summary>
	/// Without a house the pet is reported idle; otherwise the model decides using the house store
	/// key.
	/// </summary>
	public sc_kAnimalState getCurrentstate()
	{
		if (petHouseRefObj_ != null)
		{	
			string storekey = petHouseRefObj_.modelObject_.getStoreKey();
			return ((SCPet)modelObject_).getCurrentstate(storekey);
		}
		
		return sc_kAnimalState.sc_kAnimalStateIdle;
	}
	
	#endregion
	#region -- TAP Events Handlers --
	
	/// <summary>
	/// Every tap that is allowed plays the species sound, found by substring match on the sound
	/// name. A running pet does nothing more. Otherwise the pet sound plays, and if cooling-time XP
	/// is due the reward replaces the reaction. Only when no reward is given is the current step
	/// cancelled so the pet runs to a new playing-area cell.
	/// </summary>
	public void handleSingleTouchEvent(GridPoint modelPoint, Vector3 pixelPoint)
	{
		if (canBetouched_ == false)
		{
			return;
		}
		
		string soundEffect = getSoundEffect();

        if (soundEffect.Contains("Pet_Dog"))
        {
			SoundManager.sharedSoundManager().playDogSoundEffect();
		}
        else if (soundEffect.Contains("Pet_Cat"))
        {
			SoundManager.sharedSoundManager().playCatSoundEffect();
		}
        else if (soundEffect.Contains("Pet_Horse"))
        {
			SoundManager.sharedSoundManager().playHorseEffect();
		}

        if (runningMode_ == true)
		{
			return;
        }

		SoundManager.sharedSoundManager().playPetsSoundEffect(soundEffect);

        if (awardCoolingTimeRewards() == true)
        {
			return;
        }
		
		runningMode_ = true;
		stopCurrentAnimation();
		// Cancelling the tween breaks the popStepAndAnimate chain; the new path starts from the
		// model location, which already holds the cancelled step's target.
		LeanTween.cancel(gameObject);
		
		if (animalAnimationNode_ != null)
		{
			animalAnimationNode_.changeState("");
		}
		
		SCPet model = (SCPet)getobjectModel();
		Vector3 modelPosition = SCSettings.GetPositionAtGridPoint(new GridPoint(model.getLocation().x, model.getLocation().y));
		
		petDestination_ = sc_kPetDestination.sc_kPetDestinationPlayingArea;
		
		StartCoroutine(calculateNewPathAndWalk());
	}

    /// <summary>
    /// Grants XP at most once per cooling period and returns true only when XP was granted. A first
    /// call with no stored time only stamps the time. Example: last collection 1000, server time
    /// 1700, required 600 gives an elapsed 700 above 600, so XP is granted. An elapsed time equal
    /// to the cooling time does not qualify.
    /// </summary>
    public bool awardCoolingTimeRewards()
    {
        bool animProgress = false;

        SCGameState.sharedGameState().stopPosting();

        long lastCollectionTime = ((SCPet)modelObject_).getLastXpCollectionTime();
        long serverTime = VGGameLoader.sharedInstance().getServerTime();

        if (lastCollectionTime <= 0)
        {
            ((SCPet)modelObject_).setLastXpCollectionTime(serverTime);
            SCDeltaManager.sharedDeltaManager().addObject(modelObject_, sc_kObjectType.sc_kObjectTypePets);
        }
        else
        {
            long elapsedTime = serverTime - lastCollectionTime;
            int requiredCoolingTime = ((SCPet)modelObject_).getRequiredXpCoolingTime();
            if (elapsedTime > requiredCoolingTime)
            {
                ((SCPet)modelObject_).setLastXpCollectionTime(serverTime);
                SCDeltaManager.sharedDeltaManager().addObject(modelObject_, sc_kObjectType.sc_kObjectTypePets);

                int rewardXps = ((SCPet)modelObject_).getXpCoolingTimeRewardXps();
                SCLevelController.sharedSCLevelController().updateExperienceLevel(rewardXps, transform.position);
                animProgress = true;
            }
        }
        SCGameState.sharedGameState().resumePosting();
        return animProgress;
    }
    #endregion
	
	public GridPoint getPlayingAreaPoint()
	{
		GridPoint destinationPoint = getAreaPoint(sc_kPetDestination.sc_kPetDestinationPlayingArea);
		return destinationPoint;
	}

	public GridPoint getRestingAreaPoint()
	{
		GridPoint destinationPoint = getAreaPoint(sc_kPetDestination.sc_kPetDestinationRestingArea);
		return destinationPoint;
	}
	
	/// <summary>
	/// Picks a random cell in a box around the house, widening the box by one cell on each side
	/// after every failed try. Example: house centre (40, 30), area 3, size 2x2 gives x 36..43 and
	/// y 26..33. After five failures grid objects are ignored. Once the counter exceeds
	/// MAX_INVALID_LIMIT the house location is returned, so the loop runs at most 17 times.
	/// </summary>
	public GridPoint getAreaPoint(sc_kPetDestination destination)
	{
		SCPetHouse petHouse = (SCPetHouse)petHouseRefObj_.getobjectModel();
		SCVGPetHouseProduct petHouseProduct = (SCVGPetHouseProduct)petHouse.getVGObject();
		GridPoint petHouseCentralPoint =  petHouseRefObj_.getObjectLocation();
		
		SCPet pet = (SCPet)getobjectModel();
		SCVGPetProduct petProduct = (SCVGPetProduct)pet.getVGObject();
		GridPoint petCurrentPoint = pet.getLocation();
		int minDistnace = petProduct.getMinDistance();
		
		int areaFactor=2;
		
		if (destination == sc_kPetDestination.sc_kPetDestinationRestingArea)
		{
			areaFactor = petHouseProduct.getRestingArea();
		}
		else
		{
			areaFactor = petHouseProduct.getPlayingArea();
		}
		
		
		int xMin = petHouseCentralPoint.x + 1 - areaFactor - petHouse.getSize().width;
		int xMax = petHouseCentralPoint.x + areaFactor;
		int yMin = petHouseCentralPoint.y + 1 - areaFactor - petHouse.getSize().height;
		int yMax = petHouseCentralPoint.y + areaFactor;

		
		int ignoreDepth = 0;
		
		GridPoint modelPoint = new GridPoint(-1, -1);
		bool isValidPoint = false;
		
		do
		{
			// Only the box is clamped to 0..82 by 0..70; the jitter below can still push the cell
			// out of these bounds, and the validity check then rejects it.
			xMin = Math.Max(0, xMin);
			yMin = Math.Max(0, yMin);
			xMax = Math.Min(82, xMax);
			yMax = Math.Min(70, yMax);
			
			int x = SCUtil.getRandomNumberInRange(xMin, xMax);
			int y = SCUtil.getRandomNumberInRange(yMin, yMax);
			modelPoint = new GridPoint(x, y);
			
			// Integer Random.Range excludes its upper bound, so each coordinate shifts by -8 to 7.
			modelPoint.x = modelPoint.x + UnityEngine.Random.Range(-8, 8);
			modelPoint.y = modelPoint.y + UnityEngine.Random.Range(-8, 8);
			
			int manhatansDistance = Math.Abs(modelPoint.x - petCurrentPoint.x) + Math.Abs(modelPoint.y - petCurrentPoint.y);
			
			if (ignoreDepth < 5)
			{
				isValidPoint = SCGridController.sharedSCGridController().getIsValidAndEmptyPoint(modelPoint, false);
			}
			else
			{	
				ignoreGridObjects_ = true;
				isValidPoint = SCGridController.sharedSCGridController().getIsValidAndEmptyPoint(modelPoint, ignoreGridObjects_);
			}
			
			if (destination == sc_kPetDestination.sc_kPetDestinationPlayingArea)
			{
				// A playing-area target must also lie further than the product's minimum distance,
				// measured in Manhattan steps, from the pet's current cell.
				isValidPoint = isValidPoint && (manhatansDistance > minDistnace);
			}
			
			if (ignoreDepth > MAX_INVALID_LIMIT)
			{
				modelPoint = petHouse.getLocation();
				ignoreGridObjects_ = true;
				isValidPoint = true;
			}
			
			ignoreDepth++;
			
			xMin--;
			yMin--;
			xMax++;
			yMax++;
			
		}while (isValidPoint == false);
		
		return modelPoint;
	}
	
	#region -- Action Loop Handlers --
	
	/// <summary>
	/// Passing true skips the decision logic and forces a stand.
	/// </summary>
	public void performNextAction(bool stand = false)
	{
		sc_kPetActionType nextAction = (stand == true) ? sc_kPetActionType.sc_kPetActionTypeStand : getNextAction();
		
		executeNextAction(nextAction);
	}
	
	/// <summary>
	/// The eat flag wins outright. Otherwise, when the bowl manager accepts a feed, energy below
	/// the low threshold walks the pet to food, and energy below the high threshold walks it from
	/// the resting area or runs it from elsewhere. Both paths set the eat flag and block touches,
	/// so the next trip targets the feeding cell. In all other cases an action is drawn from the
	/// energy band's probability map, and an empty draw means stand.
	/// </summary>
	public sc_kPetActionType getNextAction()
	{
		if (((SCPet)modelObject_).getEatFlag() == true)
		{
			return sc_kPetActionType.sc_kPetActionTypeEat;
		}
		else
		{
			sc_kPetActionType action;
			int petEnergy = ((SCPet)modelObject_).getEnergy();
			
			if (checkAndApplyFeedAction() == true)
			{
				float lowEnergyThresh = ((SCPet)modelObject_).getLowEnergyThreshold();
				float highEnergyThresh = ((SCPet)modelObject_).getHighEnergyThreshold();
				
				if (petEnergy < lowEnergyThresh)
				{
					canBetouched_ = false;
					((SCPet)modelObject_).setEatFlag(true);
					return sc_kPetActionType.sc_kPetActionTypeWalk;
				}
				else if (petEnergy < highEnergyThresh)
				{
					if (isPetInRestingArea() == true)
					{
						action = sc_kPetActionType.sc_kPetActionTypeWalk;
					}
					else
					{
						action = sc_kPetActionType.sc_kPetActionTypeRun;
					}
					
					canBetouched_ = false;
					((SCPet)modelObject_).setEatFlag(true);
					return action;
				}
			}
			
			ELMap actionMap = getActionMap();
			string actionTypeStr = SCUtil.getByProbability(actionMap);
			
			if (actionTypeStr.Equals("") == false)
			{
				// The drawn map key is the integer value of the action enum.
				action = (sc_kPetActionType)(int.Parse(actionTypeStr));
				return action;
			}
			else
			{
				return sc_kPetActionType.sc_kPetActionTypeStand;
			}
		}
	}
	
	/// <summary>
	/// runningMode_ is cleared first, so only a Run action moves the pet at running speed. Looped
	/// actions set animationLoop_ and start the first play. A Sleep outside the resting area
	/// becomes a walk there, and a new action is chosen after arrival. Eat closes the house's
	/// attribute window if it is open, marks the bowl in use, clears the eat flag and faces the
	/// bowl.
	/// </summary>
	public void executeNextAction(sc_kPetActionType action)
	{
		runningMode_ = false;
		SCPet model = (SCPet)getobjectModel();
		SCVGPetProduct product = (SCVGPetProduct)model.getVGObject();
		
		switch(action)
		{
		default:
			{
				break;
			}
			
		case sc_kPetActionType.sc_kPetActionTypeWalk:
		case sc_kPetActionType.sc_kPetActionTypeRun:
			{
				runningMode_ = (action == sc_kPetActionType.sc_kPetActionTypeRun) ? true : false;
				
				if (model.isEnergyLow() == true)
				{
					petDestination_ = sc_kPetDestination.sc_kPetDestinationRestingArea;
				}
				else
				{
					petDestination_ = sc_kPetDestination.sc_kPetDestinationPlayingArea;
				}
				
				startMovingAction();
				break;
			}
			
		case sc_kPetActionType.sc_kPetActionTypeStand:
		case sc_kPetActionType.sc_kPetActionTypeSniff:
		case sc_kPetActionType.sc_kPetActionTypeKnead:
		case sc_kPetActionType.sc_kPetActionTypeSit:
			{
				stopCurrentAnimation();
				animationLoop_ = SCUtil.getRandomNumberInRange(product.getMinActionLoop(), product.getMinActionLoop());
				string actionName = getAnimationNameByType(action);	
				playAnimation(actionName);
				
				break;
			}
			
		case sc_kPetActionType.sc_kPetActionTypeSleep:
			{
				stopCurrentAnimation();
				
				if (isPetInRestingArea() == false)
				{
					petDestination_ = sc_kPetDestination.sc_kPetDestinationRestingArea;
					startMovingAction();
				}
				else
				{
					animationLoop_ = SCUtil.getRandomNumberInRange(product.getMinActionLoop(), product.getMinActionLoop());
					string actionName = getAnimationNameByType(action);
					playAnimation(actionName);
				}
				break;
			}
			
		case sc_kPetActionType.sc_kPetActionTypeEat:
			{
				SCUIObject selectedObject = SCMainController.sharedMainController().selectedObject_;
				
				if (selectedObject != null && selectedObject.modelObject_.getClientId() == petHouseRefObj_.modelObject_.getClientId())
				{
					SCMainController.sharedMainController().removeAttributeWindow();
				}
				
				// With a loop value of 0 the eating animation plays once; its completion then
				// releases the bowl in playScheduledAnimation.
				animationLoop_ = 0;
				
				stopCurrentAnimation();
				((SCPet)modelObject_).setEatFlag(false);
				petHouseRefObj_.updateBowlForBowlId(true, associatedBowl_, true);
				transform.localScale = new Vector3(eatingDirection_, 1f, 1f);
				 
				string actionName = getAnimationNameByType(action);
				playAnimation(actionName);
				break;
			}
		}
	}
	
	/// <summary>
	/// Tests the pet's cell against the resting box built as in getAreaPoint, inclusive on all
	/// edges, with no widening or clamping.
	/// </summary>
	public bool isPetInRestingArea()
	{
		GridPoint ownerModelPoint = getObjectLocation();
		
		SCPetHouse petHouse = (SCPetHouse)petHouseRefObj_.getobjectModel();
		SCVGPetHouseProduct petHouseProduct = (SCVGPetHouseProduct)petHouse.getVGObject();
		GridPoint petHouseCentralPoint =  petHouseRefObj_.getObjectLocation();
		
		int xMin = petHouseCentralPoint.x + 1 - petHouseProduct.getRestingArea() - petHouse.getSize().width;
		int xMax = petHouseCentralPoint.x + petHouseProduct.getRestingArea();
		int yMin = petHouseCentralPoint.y + 1 - petHouseProduct.getRestingArea() - petHouse.getSize().height;
		int yMax = petHouseCentralPoint.y + petHouseProduct.getRestingArea();
				
		if (ownerModelPoint.x >= xMin && ownerModelPoint.x <= xMax && ownerModelPoint.y >= yMin && ownerModelPoint.y <= yMax)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Called for each new action and after each completed non-movement animation. While the
	/// counter is within animationLoop_ it replays the same state. Example: a loop value of 2 gives
	/// three plays, and the fourth call resets the counter and chooses the next action. Ending an
	/// eat loop releases the bowl and allows touches again.
	/// </summary>
	public void playScheduledAnimation()
	{
		if (currentAnimCount_ > animationLoop_)
		{
			currentAnimCount_ = 0;
			
			if (animationName_ == ANIMATION_EAT)
			{
				petHouseRefObj_.updateBowlForBowlId(true, associatedBowl_, false);
				canBetouched_ = true;
			}
			
			performNextAction(false);
		}
		else
		{
			currentAnimCount_++;
			
			if (animalAnimationNode_)
			{
				animalAnimationNode_.changeStateForPet(animationName_, this);
			}
		}
	}
	
	public void playAnimation(string name)
	{
		animationName_ = name;
		playScheduledAnimation();
	}
	
	/// <summary>
	/// Keys of the product's action table are upper energy bounds, and each band runs from the
	/// previous key to its own, inclusive. Example: keys 30, 70 and 100 with energy 50 select the
	/// map stored under "70". Energy 30 matches the first band because it is checked first. Energy
	/// above the largest key, or a missing product, yields null.
	/// </summary>
	public ELMap getActionMap()
	{
		ELMap actionMap = null;
		SCVGPetProduct product = (SCVGPetProduct)((SCPet)getobjectModel()).getVGObject();
		
		if (product != null)
		{
			SCPet model = (SCPet)getobjectModel();
			ELMap map = product.getActionTable();
			int petEnergy = model.getEnergy();
			ELArray keys = map.getAllKeysN();
			
			if (keys != null && keys.count() > 0)
			{
				SCUtil.sortArrayOfStringValues(keys);
				int count = keys.count();
				
				for (int i = 0; i < count; i++) 
				{
					int minValue = i <= 0 ? 0 : int.Parse(keys.getStringValueAtIndex(i - 1, "0"));
					int maxValue = int.Parse(keys.getStringValueAtIndex(i, "0"));
					
					if (petEnergy >= minValue && petEnergy <= maxValue)
					{
						actionMap = (ELMap)map.getValueForKey(maxValue.ToString());
						break;
					}
				}
			}
		}
		
		return actionMap;
	}
	
	#endregion
	
	/// <summary>
	/// Hides the plain sprite and builds the Spine pet. The loaded resource only decides whether
	/// the species prefab from the main controller is created. The prefab is parented at the pet's
	/// origin and its renderer, skeleton and animation node are bound here. The counters are then
	/// reset and Stand starts the action loop.
	/// </summary>
	public void startCCBAnimation()
	{
		this.gameObject.GetComponent<SpriteRenderer>().enabled = false;
		
		SCVGPetProduct product = (SCVGPetProduct)((SCPet)modelObject_).getVGObject();
		
		GameObject obj = SCUtil.LoadGameObject(SCUtil.getResourceFolderPath(product, kGResourceType.kGResourceTypeZip) + "1");
		
		GameObject prefabInstance = null;
		
		if (obj != null)
		{
			switch ((sc_kAnimalType)(product.getAnimalType()))
			{
				case sc_kAnimalType.sc_kAnimalTypeCat:
					
					prefabInstance = Instantiate(SCMainController.sharedMainController().CatPrefab);
					break;
					
				case sc_kAnimalType.sc_kAnimalTypeDog:
		
					prefabInstance = Instantiate(SCMainController.sharedMainController().DogPrefab);
					break;
		
				case sc_kAnimalType.sc_kAnimalTypeHorse:
		
					prefabInstance = Instantiate(SCMainController.sharedMainController().HorsePrefab);
					break;
			}
			
			// Nothing is instantiated when the resource fails to load or the type matches no case,
			// and then the pet gets no animation.
			if (prefabInstance == null)
				return;
			prefabInstance.transform.SetParent(transform);
			prefabInstance.transform.localPosition = Vector3.zero;
			meshRenderer = prefabInstance.GetComponentInChildren<MeshRenderer>();
			skeletonAnimation = prefabInstance.GetComponentInChildren<SkeletonAnimation>();
			meshRenderer.sortingOrder = zIndex_;
		}
		else
			return;
		
		petRef_ = prefabInstance;
		animalAnimationNode_ = prefabInstance.GetComponentInChildren<SCAnimalAnimationUI>();
		
		// Registers this pet with the animation node.
		animalAnimationNode_.setParentRef(this);
		animationLoop_ = 0;
		currentAnimCount_ = 0;

		playAnimation(ANIMATION_STAND);
	}
	
	public GameObject getCurrentPet()
	{
		return petRef_;
	}
	
	/// <summary>
	/// Completions of walk and run states are ignored because tween completions drive movement;
	/// every other completion counts toward the current loop.
	/// </summary>
	public override void animationCompleteCallback(string animName)
	{
		if (animName == ANIMATION_WALK_BACK 	|| 
			animName == ANIMATION_WALK_FRONT 	|| 
			animName == ANIMATION_RUN_BACK		||
		    animName == ANIMATION_RUN_FRONT)
		{
			return;
		}
		
		playAnimation(animName);
	}

	/// <summary>
	/// Must be set before any area, feeding or resting check, because they dereference the house
	/// without a null check.
	/// </summary>
	public void setParentDelegate(SCUIPetHouse delegate1)
	{
		petHouseRefObj_ = delegate1;
	}
	
	/// <summary>
	/// Stops every coroutine on the animation component, not only a particular animation.
	/// </summary>
	private void stopCurrentAnimation()
	{
		if (animalAnimationNode_)
		{
			animalAnimationNode_.StopAllCoroutines();
		}
	}

	/// <summary>
	/// Action types without their own animation, such as walk and run, map to Stand.
	/// </summary>
	private string getAnimationNameByType(sc_kPetActionType action)
	{		
		string animNameStr = "";
		
		switch (action)
		{
		case sc_kPetActionType.sc_kPetActionTypeStand:

			animNameStr = ANIMATION_STAND;
			break;
			
		case sc_kPetActionType.sc_kPetActionTypeSit:
			
			animNameStr = ANIMATION_SIT;
			break;
			
		case sc_kPetActionType.sc_kPetActionTypeSleep:
			
			animNameStr = ANIMATION_SLEEP;
			break;
			
		case sc_kPetActionType.sc_kPetActionTypeKnead:
			
			animNameStr = ANIMATION_KNEAD;
			break;
			
		case sc_kPetActionType.sc_kPetActionTypeSniff:
			
			animNameStr = ANIMATION_SNIFF;
			break;
			
		case sc_kPetActionType.sc_kPetActionTypeEat:
			
			animNameStr = ANIMATION_EAT;
			break;
			
		default:
			
			animNameStr = ANIMATION_STAND;
			break;
		}
		
		return animNameStr;
	}
	
	/// <summary>
	/// Returns false without a house or when the model cannot eat; otherwise the bowl manager
	/// decides using the house client id and this pet.
	/// </summary>
	public bool checkAndApplyFeedAction()
	{
		if (petHouseRefObj_ == null)
		{
			return false;
		}
		
		if ((((SCPet)modelObject_).canEatFood() == false))
		{
			return false;
		}
		
		string houseClientId = petHouseRefObj_.modelObject_.getClientId();
		
		return SCGameState.sharedGameState().getPetBowlManager().checkAndApplyFeedAction(houseClientId, this);
	}
	
	public SCUIPetHouse getParentDelegate()
	{
		return petHouseRefObj_;
	}

	public void rotateObject(bool rotate)
    {
    }

    /// <summary>
    /// Returns true when the touched pixel is not transparent. For ccbi objects output stays true,
    /// so the method returns false. Outside the pixel-read mode, the front-left image path is used
    /// for the transparency test.
    /// </summary>
    public bool isMyTouch(Vector3 pixelPoint)
    {
		sc_kTouchType touchDetectionType = SCMainController.sharedMainController().getTouchDetectionType();
        bool output = true;

        if (touchDetectionType == sc_kTouchType.sc_kTouchTypeGLReadPixel)
        {
            if (isCcbi_)
            {
                SC.Log("============Touched UIPet Result: %s" + output);
            }
            else
            {
                output = SCSettings.isTransparentWithSprite(sp_, pixelPoint);
            }
        }
        else
        {
            string aImagePath = modelObject_.getImagesPath(sc_kObjectOrientation.sc_kObjectOrientationFrontLeft);

            if (isCcbi_ == false)
            {
                output = SCSettings.isTransparentWithSprite(sp_, pixelPoint, aImagePath);
            }
        }

        if (output == false)
        {
            return true;
        }

        return false;
    }

    #region -- BI Event Logging --
	
	/// <summary>
	/// Adds the ticket cost when the product has one and the pet store key to the event map, then
	/// returns the buying event key.
	/// </summary>
	public string populateLogInfoAngReturnBuyingEventKey(ELMap map)
	{
		SCObject model = modelObject_;
		ELString idString = new ELString(model.getStoreKey());
		ELMap sourceMap = ((SCVGPetProduct)model.getVGObject()).getCostInTickets();
		
		if (sourceMap != null)
		{
			map.setKeyValue("tickets_paid", sourceMap);
		}
		
		map.setKeyValue("pet_id", idString);
		
		return "SHOPPET";
	}
	
	#endregion 

	/// <summary>
	/// Species other than cat, dog and horse get an empty name, which none of the tap handler's
	/// substring checks match.
	/// </summary>
	public string getSoundEffect()
	{
		sc_kAnimalType type = (sc_kAnimalType)((SCPet)modelObject_).getAnimalType();
		
		switch (type)
		{
		case sc_kAnimalType.sc_kAnimalTypeCat:
			return Constants.KGAME_SOUND_PET_CAT;
			
		case sc_kAnimalType.sc_kAnimalTypeDog:
			return Constants.KGAME_SOUND_PET_DOG;
			
		case sc_kAnimalType.sc_kAnimalTypeHorse:
			return Constants.KGAME_SOUND_PET_HORSE;
			
		default:
			return "";
		}
	}

    /// <summary>
    /// Uses the z index of another object on the pet's cell when its half-size edge lies before the
    /// pet on either axis. Otherwise the index comes from the pet's top row: cell (10, 20) with
    /// height 1 and offset 5041 gives 710 + 1700 + 5041 = 7451. Near an available truck the value
    /// drops by 100.
    /// </summary>
    public void calculateNewZIndex(int ZIndexOffset)
    {
        GridSize size = modelObject_.getSize();
        GridPoint point = modelObject_.getLocation();
        SCUIObject aPassingActor = SCGridController.sharedSCGridController().getUIObjectAtModelPoint(point);

        if (aPassingActor != null)
        {
            GridSize passingActorSize = aPassingActor.getObjectSize();
            GridPoint passingActorPoint = aPassingActor.getObjectLocation();

            if (passingActorPoint.x - passingActorSize.width / 2 < point.x || passingActorPoint.y - passingActorSize.height / 2 < point.y)
            {
                zIndex_ = aPassingActor.zIndex_;
                return;
            }
        }

        GridPoint point1 = new GridPoint(point.x, point.y - size.height + 1);
        zIndex_ = 71 * point1.x + 85 * point1.y + ZIndexOffset;

        if (SCOrderTruck.sharedInstance().getIsTruckAvailable() == true)
        {
            GridPoint stopPoint = SCOrderTruck.sharedInstance().getTruckStopPoint();

            // The y test only passes for y equal to stop.y + 1, with x from stop.x - 1 to stop.x +
            // 2.
            if (point.x > (stopPoint.x - 2) && point.x < stopPoint.x + 3 && point.y > stopPoint.y && point.y < stopPoint.y + 2)
            {
                zIndex_ = zIndex_ - 100;
            }
        }	
    }
}
