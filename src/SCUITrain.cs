/*
 * Drives the on-screen train through a timed arrive, wait and depart cycle driven by server time.
 * scheduleMoveEvent compares the train model's arrival time with the server clock and starts
 * signalTrainArrival or signalTrainDeparture. Those call moveTrain, whose tween completion runs
 * moveTrainCallback, which schedules the next leg, so arrivals and departures keep alternating in
 * normal mode. The fields isMovingTowardsStation_, trainStoppedOnStation_ and the two tutorial
 * flags are shared by all these steps and choose the branch taken when a move ends. The move times
 * are only assigned in the SCUITrainInit overloads, so one of them should run before any
 * scheduling.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Single scene instance reached through Instance(); also handles train touches, train car images
/// and reward effects after help is done.
/// </summary>
public class SCUITrain : SCLayer
{
    /// <summary>
    /// The first SCUITrain to run Awake; later copies destroy themselves.
    /// </summary>
    private static SCUITrain uiTrainInstance;           

    public SpriteRenderer mainNode_;
    public SpriteRenderer[] trainCarArray;
    public Transform engineStartPos_;
    public Transform engineStopPos_;
    public Transform engineOnStationPos_;

    /// <summary>
    /// Seconds used to offset the arrival start, delay the engine stop animation and size camera
    /// transitions. Set to 15 by either init overload.
    /// </summary>
    private float trainTowardsStationMoveTime_;
    /// <summary>
    /// Returned by getAwayFromStationMoveTime only; moveTrain uses its own fixed duration.
    /// </summary>
    private float trainAwayFromStationMoveTime_;

    /// <summary>
    /// True while the tutorial departure runs; moveTrainCallback reads it to bring the train
    /// straight back instead of scheduling.
    /// </summary>
    private bool isTutorialMode_;
    /// <summary>
    /// Set when a tutorial or post-repair arrival starts, so that arrival re-enables the control
    /// menu and plays the intro.
    /// </summary>
    private bool isTutorialTrainArriving_;

    /// <summary>
    /// True only between arrival completion and the next departure signal; handleSingleTouchEvent
    /// ignores touches while it is false.
    /// </summary>
    private bool trainStoppedOnStation_;
    /// <summary>
    /// Tells moveTrainCallback whether the finished tween was an arrival or a departure.
    /// </summary>
    private bool isMovingTowardsStation_;      ///<decides about engine animation.

    /// <summary>
    /// Pending repair-finished coroutine, kept so a new schedule can stop it before starting
    /// another.
    /// </summary>
    Coroutine trainRepairedCort = null;

    private void Awake() 
    {
        // Keeps the first instance and parks its engine at the start point; any other instance is
        // destroyed, but a repeat Awake on the kept one does nothing.
        if(uiTrainInstance == null)
        { 
            uiTrainInstance = this;
            uiTrainInstance.mainNode_.transform.position = engineStartPos_.position;
        }
        else if(uiTrainInstance != this)
        {
            Destroy(gameObject);     
        }
    }

    public static SCUITrain Instance()
    {
        return uiTrainInstance;
    }

    /// <summary>
    /// Resets timings and flags without moving the train or touching the engine.
    /// </summary>
    public void SCUITrainInit()
    {
        trainTowardsStationMoveTime_ = 15.0f;
        trainAwayFromStationMoveTime_ = 13.5f;
        isMovingTowardsStation_ = true;
        trainStoppedOnStation_ = false;
        isTutorialTrainArriving_ = false;
        isTutorialMode_ = false;
    }

    /// Method called to initialise train data
    public void SCUITrainInit(bool onStation, bool centrePos)
    {
        // Same reset as the parameterless overload, but also places the train, tags the engine and
        // activates it. centrePos is not read.
        trainTowardsStationMoveTime_ = 15.0f;
        trainAwayFromStationMoveTime_ = 13.5f;
        isTutorialMode_ = false;

        trainStoppedOnStation_ = onStation;
        isMovingTowardsStation_ = true;
        isTutorialTrainArriving_ = false;

        if(onStation)
        {
            // The onStation choice only places the train; scheduling still happens later through
            // scheduleMoveEvent.
            mainNode_.transform.position = engineOnStationPos_.position;
        }
        else
        {
            mainNode_.transform.position = engineStartPos_.position;
        }

        SCTrainEngine engine = SCTrainEngine.getInstance();
        if(engine != null)
            engine.tag = Constants.TRAIN_ENGINE_TAG;

        mainNode_.gameObject.SetActive(true);
    }

    public void setPositionOfTrain(bool onStation, bool centrePos)
    {
        if(onStation)
        {
            mainNode_.transform.position = engineOnStationPos_.position;
            // Marks the train as already arrived, so a later move completion is not taken as an
            // arrival unless moveTrain sets the flag again.
            isMovingTowardsStation_ = false;
        }
        else
        {
            mainNode_.transform.position = engineStartPos_.position;
        }

        mainNode_.gameObject.SetActive(true);
    }

    public void flushAll()
    {
    }

    /// <summary>
    /// Schedules the next move for a train loaded at the station, then switches the engine to its
    /// stopped smoke settings.
    /// </summary>
    public void applyTrainOnStationLoadSettings()
    {
        scheduleMoveEvent(false);

        SCTrainEngine engine = SCTrainEngine.getInstance();
        if(engine != null)
            engine.applyStopEngineSmokeSettings();
    }

    /// <summary>
    /// The direction is chosen from the arrival time and server time, not from towardsStation. In
    /// the reskin, a train that is not repairable, ready to repair or repaired is not scheduled at
    /// all. A repairing train only gets a repair-finished timer. A called train falls through to
    /// normal scheduling.
    /// </summary>
    public void scheduleMoveEvent(bool towardsStation)
    {
        SCTrainModel trainModel = SCGameState.sharedGameState(true).getTrainOrdersManager().getTrainObject();
        if(trainModel == null)
            return;

        //GA reskin changes for repairs
        if(VGGameConfig.sharedInstance().isGreenAcresReskin())
        {
            if(trainModel.getTrainRepairStatus() == kGTrainRepairModeType.kgTrainNotRepairable ||
                (trainModel.getTrainRepairStatus() == kGTrainRepairModeType.kgTrainReadyToRepair) ||
                trainModel.getTrainRepairStatus() == kGTrainRepairModeType.kgTrainRepaired )
                return;
            
            if (trainModel.getTrainRepairStatus() == kGTrainRepairModeType.kgTrainCalled)
            {
            }
            else if (trainModel.getTrainRepairStatus() == kGTrainRepairModeType.kgTrainRepairing)
            {
                // schedule to update after train is repaired
                long remainingTime = SCGameState.sharedGameState(true).getTrainOrdersManager().getTrainRepairRemainingTime();
                if (trainRepairedCort != null)
                    StopCoroutine(trainRepairedCort);
                // remainingTime is a long and is passed as float seconds. Any earlier timer was
                // stopped first, so only one repair timer runs.
                trainRepairedCort = StartCoroutine(trainRepaired(remainingTime));
                return;
            }
        }

        long serverTime = VGGameLoader.sharedInstance().getServerTime();
        long trainArrivedTime = trainModel.getTrainArrivedAt();

        // The train has already reached the station, so the next event is departure.
        if(trainArrivedTime <= serverTime)
        {
            // Departure waits for the end of the station stay. Example: arrived at 1000, interval
            // 60, server time 1010 gives 1000 + 60 - 1010 = 50 seconds.
            float dt = trainArrivedTime + SCGameState.sharedGameState(true).getTrainOrdersManager().getTrainOnStationInterval() - serverTime;
            StartCoroutine(signalTrainDeparture(dt));
        }
        else
        {
            // Arrival starts one move time early so the tween ends at the arrival time. Example:
            // arrived at 1100, server time 1000 gives 1100 - 1000 - 15 = 85 seconds.
            float dt  = trainArrivedTime - serverTime - trainTowardsStationMoveTime_;
            StartCoroutine(signalTrainArrival(dt));
        }
    }

    /// Function to get time for train moving in away from station direction.
    public float getAwayFromStationMoveTime()
    {
        return trainAwayFromStationMoveTime_;
    }

    /// Function to get time for train moving towards station.
    public float getTrainTowardsStationMoveTime()
    {
        return trainTowardsStationMoveTime_;
    }

    /// <summary>
    /// Marks the train as moving in the orders manager, starts the smoke and engine animation, and
    /// tweens the engine linearly between anchor points. Arrivals always restart from
    /// engineStartPos_ and departures from engineOnStationPos_, whatever the current position.
    /// </summary>
    public void moveTrain(bool towardStation)
    {
        SCGameState.sharedGameState(true).getTrainOrdersManager().setTrainMoving(true);
        SCTrainEngine trainEngine = mainNode_.GetComponent<SCTrainEngine>();

        trainEngine.applyMoveEngineSmokeSettings();

        float dt = 0.0f;
        Vector2 movePoint;
        if(towardStation)
        {
            isMovingTowardsStation_ = true;
            // The tween lasts a fixed 15 seconds in both directions.
            dt = 15.0f;
            trainEngine.transform.position = engineStartPos_.position;
            movePoint = engineOnStationPos_.position;

            if(trainEngine != null)
            {
                // The stop animation starts 15 - 2.5 = 12.5 seconds in, which is 2.5 seconds
                // before the arrival tween ends.
                float delay = trainTowardsStationMoveTime_ - 2.5f;
                StartCoroutine(TrainEngineStopAnimation(delay)); 
            }
        }
        else
        {   
            isMovingTowardsStation_ = false;
            dt = 15.0f;            
            trainEngine.transform.position = engineOnStationPos_.position;            
            movePoint = engineStopPos_.position;
        }

        mainNode_.GetComponent<Animator>().SetBool("trainMoving", true);

        // When the tween completes, it clears the animator flag and the moving state and then runs
        // moveTrainCallback, which chains the next leg.
        LeanTween.move(trainEngine.gameObject, movePoint , dt).setEase(LeanTweenType.linear).setOnComplete(() => {
            mainNode_.GetComponent<Animator>().SetBool("trainMoving", false);        
            SCGameState.sharedGameState(true).getTrainOrdersManager().setTrainMoving(false);
            moveTrainCallback();

        });
    }


    /// <summary>
    /// Waits, then plays the engine stop animation on the main node's SCTrainEngine.
    /// </summary>
    public IEnumerator TrainEngineStopAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);

        mainNode_.GetComponent<SCTrainEngine>().playEngineStopAnim();
    }

    /// Function to know whether train started moving or not.
    private bool getIsTrainMovingYet()
    {
        return !SCGameState.sharedGameState(true).getTrainOrdersManager().isTrainMoving();
    }

    /** 
        Function called to handle touch events on Train.
        @param modelPoint contains touch location as grid point.
        @param pixelPoint contains touch location in world coordinates.
        @returns TRUE, if event can be propagated to its parent else FALSE.
     */
    public bool confirmToucheOnTrainUI(GridPoint modelPoint, Vector3 pixelPoint)
    {
        bool handleEvent = false;
        SCTrainStation trainStation = GetComponentInChildren<SCTrainStation>();
        if(trainStation)
        {
            handleEvent = trainStation.handleSingleTouchEvent(modelPoint, pixelPoint);

            SC.Log("TrainStation confirmTouche : %d" + handleEvent.ToString());

            if(handleEvent == true)
            {
                return handleEvent;
            }
        }
        return handleEvent; ;
    }

    /// <summary>
    /// Arrival branch: awards base train points once per train model, records the model in the
    /// delta manager, schedules departure and marks the train as stopped. Departure branch: either
    /// loops the tutorial train back or, in normal mode only, schedules the next arrival. Other
    /// game modes stop the cycle here.
    /// </summary>
    public void moveTrainCallback()
    {
        if(!isTutorialMode_)
        {
            SCGameState.sharedGameState(true).getTrainOrdersManager().setTrainMoving(false);
        }

        if(isMovingTowardsStation_)
        {
            SCTrainModel trainModel = SCGameState.sharedGameState(true).getTrainOrdersManager().getTrainObject(); 
            // isTrainPointsSet guards against awarding base points twice for the same model.
            if(trainModel != null && (!trainModel.isTrainPointsSet()))
            {
                trainModel.setTrainOrderRewardTrainPoints(SCGameState.sharedGameState(true).getTrainOrdersManager().getTrainBasePoints());
                SCDeltaManager.sharedDeltaManager(true).addObject(trainModel, sc_kObjectType.sc_kObjectTypeTrainModel);
            }

            // The arrival time has now passed, so this schedules the departure.
            scheduleMoveEvent(false);
            playSound("steamEffect");

            trainStoppedOnStation_ = true;
            SCTrainEngine trainEngineInstance = SCTrainEngine.getInstance();
            if(trainEngineInstance != null) 
                trainEngineInstance.applyStopEngineSmokeSettings();

            if(isTutorialTrainArriving_ == true)
            {
                isTutorialTrainArriving_ = false;
                SCControlLayer.sharedControlLayer(true).controlMenuSetEnabled(kControlMenuButtonsEnabled.kEnableAllButtons);
                playIntro();
            }
        }
        else
        {
            if(isTutorialMode_)
            {
                /** If tutorial then generate new orders(after few orders of tutorial) for tutorial flow
                    and call trainArrive immediately after trainDepart is false.
                    Also camera should focus on train.
                 */
                isTutorialMode_ = false;
                // Makes the upcoming arrival re-enable the control menu and call playIntro.
                isTutorialTrainArriving_ = true;
                GridPoint gp = new GridPoint(0, 0);

                float dt = 1.0f;

                SCMainController.sharedMainController(true).moveLayerToModelPoint(gp, dt, false);
                Vector3 position = new Vector3(2456, -831, 0);
                BitBenderGames.FocusCameraOnItem.Instance.TransitionDuration = 1.0f;
                BitBenderGames.FocusCameraOnItem.Instance.FocusCameraOnTarget(position);

                // Tutorial orders are generated before the train is called back, so its cars
                // reflect them when updateTrainCars runs on arrival.
                SCGameState.sharedGameState(true).getTrainOrdersManager().generateNewTrainOrders(0, true, false, false);

                isMovingTowardsStation_ = true;
                // isMovingTowardsStation_ was set just above, so this zero-delay arrival is
                // treated as an arrival when it completes.
                SignalTrainArrivalCallback(0.0f);
            }
            else if(SCGameState.sharedGameState(true).getGameMode() == sc_kGameMode.sc_kGameModeNormal)
            {
                scheduleMoveEvent(true);
            }
        }
    }

    /** Function to play intro for objects with order.
     */
    public void playIntro()
    {
        SCTutorialManager tutorialManager = SCGameState.sharedGameState(true).getTutorialManager();
        if(SCGameState.sharedGameState(true).getTrainOrdersManager().showLevelUpIfRequired() == true)
            return;

        if(SCGameState.sharedGameState(true).getGameMode() != sc_kGameMode.sc_kGameModeNormal)
        {
            return;
        }

        // only for normal mode
        SCControlLayer.sharedControlLayer(true).controlMenuSetEnabled(kControlMenuButtonsEnabled.kEnableNone);

        GridPoint point = new GridPoint(14, -3);
        float dt = 1.0f;
        SCMainController.sharedMainController(true).moveLayerToModelPoint(point, dt, false);
    }

    /// Genric function to play sound.
    public void playSound(string soundName) 
    {
        if(soundName == "departure")
        {
            SoundManager.sharedSoundManager(true).playTrainDepartureEffect();
        }
        else if(soundName == "arrival")
        {
            SoundManager.sharedSoundManager(true).playTrainArrivalEffect();
        }
        else if(soundName == "steamEffect")
        {
            SoundManager.sharedSoundManager(true).playTrainSteamEffect();
        }
    }

    /// Function to set the tutorial mode.
    public void setTutorialMode(bool flag)
    {
        isTutorialMode_ = flag;
    }

    ///Method called to start the tutorial if its not completed.
    public void applyTutorialStartSettings()
    {
        SCControlLayer.sharedControlLayer(true).controlMenuSetEnabled(kControlMenuButtonsEnabled.kEnableNone);
        SCControlLayer.sharedControlLayer(true).checkAndShowTicketsButton();
        isTutorialMode_ = true;

        float dt = 0.7f;
        SCMainController.sharedMainController(true).moveLayerToModelPoint((Vector2)engineStartPos_.position, dt, false);

        departTrain(0);
    }

    /// <summary>
    /// Only moves the camera to the fixed station focus point.
    /// </summary>
    public void moveLayerCallback()
    {
        moveCameraFromStation();
    }

    ///Method called to start the train repair tutorial
    public void applyRepairTutorialStartSettings()
    {
        // remove all present controls
        SCControlLayer.sharedControlLayer(true).controlMenuSetEnabled(kControlMenuButtonsEnabled.kEnableNone);
        SCControlLayer.sharedControlLayer(true).checkAndShowTicketsButton();

        // Set tutorial mode to true, as we dont want to depart the train
        // One more idle call can be handled
        isTutorialMode_ = true;

        SCGameState.sharedGameState(true).getTrainOrdersManager().setTrainRepairStatus(kGTrainRepairModeType.kgTrainReadyToRepair, false);
        // Call repair tutorial.

        isTutorialMode_ = false;
        StartCoroutine (startTrainTutorial(1.0f));
    }

    public IEnumerator startTrainTutorial(float dt)
    {
        yield return new WaitForSeconds (dt);

        SCGameState.sharedGameState(true).getTutorialManager().playTutorial(kTutorialStep.kTutorialTrainIntroNPC, 1.0f);
    }
    /// <summary>
    /// Shows the repair popup, refreshes its state and then re-enables every control menu button.
    /// </summary>
    public void openTrainRepairPopUp()
    {
        //Display train repair pop up
        SCPopUpManager popUpManager = SCGameState.sharedGameState(true).getPopUpManager();
        SCTrainRepairPopUp trainRepair = SCTrainRepairPopUp.getInstance();
        popUpManager.addAndShowPopUp(trainRepair);
        trainRepair.updateUIStates();

        SCControlLayer.sharedControlLayer(true).controlMenuSetEnabled(kControlMenuButtonsEnabled.kEnableAllButtons);
    }

    /// <summary>
    /// Mirrors the tutorial return: camera pans and focuses, new orders are generated, and the
    /// train arrives after 1 second with the arriving flag set.
    /// </summary>
    public void callTrainAfterRepair()
    {
        // as we dont want to depart the train.
        //One more idle call can be handled.
        isTutorialMode_ = false;
        isTutorialTrainArriving_ = true;

        //Move camera to top left
        Vector2 point = new Vector2(0.0f, 0.0f);
        float dt = 1.0f;
        SCMainController.sharedMainController(true).moveLayerToModelPoint(point, dt);

        Vector3 position = new Vector3(2456, -831, 0);
        BitBenderGames.FocusCameraOnItem.Instance.TransitionDuration = 0.5f;
        BitBenderGames.FocusCameraOnItem.Instance.FocusCameraOnTarget(position);

        //generate new tut orders
        SCGameState.sharedGameState(true).getTrainOrdersManager().generateNewTrainOrders(0, true, false, false);
        isMovingTowardsStation_ = true;
        SignalTrainArrivalCallback(1.0f);
    }

    /// Function to signal train arrival after specific amount of time.
    /// @param dt signifies time after which train will arrive.
    public void SignalTrainArrivalCallback(float delay)
    {
        StartCoroutine(signalTrainArrival(delay));
    }

    /// <summary>
    /// Clears the stopped flag, refreshes car images from the current model before moving, plays
    /// the arrival sound and starts the arrival tween.
    /// </summary>
    public IEnumerator signalTrainArrival(float dt)
    {
        yield return new WaitForSeconds(dt);

        trainStoppedOnStation_ = false;
        SCTrainModel trainModel = SCGameState.sharedGameState(true).getTrainOrdersManager().getTrainObject();
        updateTrainCars(trainModel);
        playSound("arrival");
        moveTrain(true);

        //GA reskin changes - for enabling the first active daily login cell to show the racoon
        if (VGGameConfig.sharedInstance().isGreenAcresReskin())
            SCMainController.sharedMainController(true).checkToAddDailyLoginRaccon();
    }

    /// Function to signal train repaired after specific amount of time.
    /// @param dt signifies time after which train will be repaired.
    public void trainRepaired_Callback (float dt)
    {
        StartCoroutine (trainRepaired (dt));
    }
    /// <summary>
    /// After the delay, marks the train repaired and refreshes the station state.
    /// </summary>
    public IEnumerator trainRepaired(float dt)
    {
        yield return new WaitForSeconds (dt);

        SCGameState.sharedGameState (true).getTrainOrdersManager ().setTrainRepairStatus (kGTrainRepairModeType.kgTrainRepaired);
        SCGameState.sharedGameState (true).getTrainOrdersManager ().updateTrainStationState ();

        if (VGGameConfig.sharedInstance ().isGreenAcresReskin ())
            SCMainController.sharedMainController (true).checkToAddDailyLoginRaccon ();
    }

    /// Function to signal train Departure after specific amount of time.
    /// @param dt signifies time after which train will depart.
    public IEnumerator signalTrainDeparture(float dt)
    {
        yield return new WaitForSeconds(dt);

        trainStoppedOnStation_ = false;

        bool gameMode = SCGameState.sharedGameState(true).getGameMode() == sc_kGameMode.sc_kGameModeNormal;

        if(isTutorialMode_ == false && gameMode == true)
        {
            SCTrainModel trainModel = SCGameState.sharedGameState(true).getTrainOrdersManager().getTrainObject();
            if(trainModel != null) 
                trainModel.getTrainSessionNum();  

            SCGameState.sharedGameState(true).getTrainOrdersManager().setTrainMoveType(sc_kTrainMoveType.sc_kAwayFromStation);

            departTrain(0.0f);
        }
        else
        {
            SCGameState.sharedGameState(true).getTrainOrdersManager().updateOrdersSetExpired(false);                 
            departTrain(0.0f);
        }
    }


    /// <summary>
    /// dt is not read. Movement starts before rewards are awarded and new orders are generated,
    /// which only happens in normal non-tutorial play. The station notification icon is shown in
    /// every case.
    /// </summary>
    public void departTrain(float dt)
    {
        trainStoppedOnStation_ = false;
        playSound("departure");
        moveTrain(false);

            bool gameMode = SCGameState.sharedGameState(true).getGameMode() == sc_kGameMode.sc_kGameModeNormal;
            if (isTutorialMode_ == false && gameMode == true)
            {
                SCGameState.sharedGameState (true).getTrainOrdersManager ().awardRewardsAndGenerateOrdersOnTrainDeparture ();
            }

            // while departing, notification icon should be visible for unavailable orders.
            SCTrainStation trainStation = SCMainController.sharedMainController(true).getTrainStation();
            if (trainStation != null)
                trainStation.displayNotificationIcon(true);
    }

    public sc_kObjectType getObjectType()
    {
        return sc_kObjectType.sc_kObjectTypeTrainModel;
    }

    /// <summary>
    /// dt is not read. The camera transition takes 15 * 0.7 = 10.5 seconds with the default move
    /// time.
    /// </summary>
    public void moveCameraToStation(float dt)
    {
        Vector3 position = new Vector3(2456, -831, 0);
        BitBenderGames.FocusCameraOnItem.Instance.TransitionDuration = trainTowardsStationMoveTime_ * 0.7f;
        BitBenderGames.FocusCameraOnItem.Instance.FocusCameraOnTarget(position);
    }

    public void moveCameraFromStation()
    {
        Vector3 position = new Vector3(2456, -831, 0);
        BitBenderGames.FocusCameraOnItem.Instance.TransitionDuration = trainTowardsStationMoveTime_ * 0.7f;
        BitBenderGames.FocusCameraOnItem.Instance.FocusCameraOnTarget(position);
    }

    /// <summary>
    /// Resources needed callback.
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    /// <param name="gemUsed">Gem used.</param>
    public override void resourceNeededCallback(bool result, int gemUsed)
    {
        SCGameState.sharedGameState(true).getTrainOrdersManager().resourceNeededCallback(result, gemUsed);
    }

    //*************************************************************************************
    //                              Train Cars Updation.
    //*************************************************************************************

    /**
     @brief Function to update all train cars.

     This will update all train cars, after train arrive callback and after each loadTask.
     @param trainModel contains trainModel.
     */
    public void updateTrainCars(SCTrainModel trainModel)
    {
        ELMap trainCarsMap = (trainModel == null) ? null : trainModel.getTrainCarsMap();

        if (trainCarsMap == null)
        {
            return;
        }

        ELArray allKeys = (trainCarsMap == null) ? null : trainCarsMap.getAllKeysN();
        if(allKeys == null)
        {
            return;
        }

        {
            int count = allKeys.count();
            for(int i = 0; i < count; ++i)
            {
                string trainCarId = allKeys.getStringValueAtIndex(i);
                if(trainCarId == "")
                    continue;
                ELMap trainCarsData = (ELMap)trainCarsMap.getValueForKey(trainCarId);
                if(trainCarsData != null)
                {
                    int carType = trainCarsData.getIntValueForKey("carType", 0);
                    int carColor = trainCarsData.getIntValueForKey("carColor", 0);
                    // A non-numeric key makes Convert.ToInt32 throw, and a number outside
                    // trainCarArray throws in GetCarWithId.
                    int carNum = Convert.ToInt32(trainCarId);
                    int tcar = carNum;
                    addOrUpdateTrainCar(tcar.ToString(),(sc_kTrainCarsType)carType, (sc_kTrainCarsColorType)carColor);
                }
            }
        }
    }

    /// Method to show train orders if touch point is inside train bounding box.
    ///always returns false
    public bool handleSingleTouchEvent(GridPoint modelPoint, Vector2 touchLocation)
    {
        if(trainStoppedOnStation_ == false)
            return false;

        Vector2 ccpoint = (Vector2)Camera.main.ScreenToWorldPoint(touchLocation);

        if(mainNode_.bounds.Contains(ccpoint))
        {
            SCGameState.sharedGameState(true).getTrainOrdersManager().showTrainOrders(modelPoint);
        }

        return false;
    }

    /// <summary>
    /// The id is parsed as a zero-based index into trainCarArray.
    /// </summary>
    public SpriteRenderer GetCarWithId(string carId)
    {
        int carNum = Convert.ToInt32(carId);
        return trainCarArray[carNum];
    }

    /// Method to add train car to train object if it is not present and to update the state of train car if present.
    /// @params string carId is a train car id. This should be converted to int for indexing.
    /// @params enum sc_kTrainCarsType is a enum to specify the type of train car for object.
    /// @params enum sc_kTrainCarsColorType is a enum to specify the color of specific train car.
    public void addOrUpdateTrainCar(string carId, sc_kTrainCarsType carType, sc_kTrainCarsColorType carColor)
    {
        GetCarWithId(carId).GetComponent<SCTrainCar>().updateCarImage(carType, carColor);
    }


    // Update UI for boosters used or unpublished.
    public void updateUiOnServerUpdates(float dt)
    { 
        SCTrainOrderManager orderMangerObj = SCGameState.sharedGameState(true).getTrainOrdersManager();

        // Update boosters unpublished/removed/expired.
        SCTrainOrdersPopUp trainOrdersPopUp = orderMangerObj.getTrainOrdersPopUpIfAvailable();
        // This uses Unity's Object-to-bool conversion, so a destroyed popup counts as absent.
        if((bool)trainOrdersPopUp == true)
        {
            ELMap deletedOrdersMap = orderMangerObj.getServerUpdatesAfterHelpDone();
            // The early returns here also skip the notification icon update at the end.
            if (deletedOrdersMap == null)
                return;
            
            ELArray deletedOrdersNode = deletedOrdersMap.getAllKeysN();
            if(deletedOrdersNode == null)
            {
                return;
            }

            {
                int count = deletedOrdersNode.count();
                for(int i = 0; i < count; ++i)
                {
                    string trainOrderId_ = deletedOrdersNode.getStringValueAtIndex(i);
                    if(trainOrderId_ == "")
                    {
                        continue;
                    }
                    trainOrdersPopUp.refreshViewForOrderId(trainOrderId_);
                    deletedOrdersMap.deleteValueForKey(trainOrderId_);
                }
            }
        }

        SCTrainStation trainStation = SCMainController.sharedMainController(true).getTrainStation();
        if (trainStation != null)
            trainStation.displayNotificationIcon(true);
    }

    /// <summary>
    /// dt is not read. For each order id that has both response data and a known order model, coin
    /// and train-point bezier effects are spawned on new GameObjects and the popup cell is updated.
    /// Every id is removed from the response map, whether or not it was processed.
    /// </summary>
    public void playRewardanimationAfterHelpDone(float dt)
    {
        Vector2 pixelPoint = Vector2.zero;
        Vector2 xpsPixelPoint = Vector2.zero;
        Vector2 coinPixelPoint = Vector2.zero;

        SCTrainOrderManager orderMangerObj = SCGameState.sharedGameState(true).getTrainOrdersManager();

        SCTrainOrdersPopUp trainOrdersPopUp = orderMangerObj.getTrainOrdersPopUpIfAvailable();
        ELMap responseDataDict = orderMangerObj.getResponseDataAfterHelpDone();
        if (responseDataDict == null)
            return;
        ELArray trainOrderIdsArray = responseDataDict.getAllKeysN();
        if(trainOrderIdsArray == null)
        {
            return;
        }
        // Without an open popup the effects start from Vector2.zero.
        if(trainOrdersPopUp != null)
        {
            pixelPoint = trainOrdersPopUp.getXpPos().getCCPoint();
            coinPixelPoint = trainOrdersPopUp.getCoinPos().getCCPoint();
            // The train-point effect below starts from the popup's voucher position, which is
            // stored in xpsPixelPoint.
            xpsPixelPoint = trainOrdersPopUp.getVoucherPos().getCCPoint();
        }
        {
            int count = trainOrderIdsArray.count();
            for(int i = 0; i < count; ++i)
            {
                string trainOrderId_ = trainOrderIdsArray.getStringValueAtIndex(i);
                if(trainOrderId_ == "")
                {
                    continue;
                }
                SCTrainOrderModel trainOrderModel = orderMangerObj.getTrainOrderForId(trainOrderId_);
                ELMap responseData = (ELMap)responseDataDict.getValueForKey(trainOrderId_);
                if(responseData != null && trainOrderModel != null)
                {
                    long xps = responseData.getLongLongValueForKey("user_xps");
                    int userlevel = responseData.getIntValueForKey("user_level");

                    SCBezierEffectControlLayer coinBezierEffectResource = new GameObject().AddComponent<SCBezierEffectControlLayer>();
                    coinBezierEffectResource.createBezierStars(coinPixelPoint, trainOrderModel.getRewardCoins(), kBezierEffectType.kBezierEffectTypeCoin, "Common/coin_icon", 0.0f);

                    SCBezierEffectControlLayer trainPointBezierEffectResource = new GameObject().AddComponent<SCBezierEffectControlLayer>();
                    trainPointBezierEffectResource.createBezierStars(xpsPixelPoint, trainOrderModel.getRewardTrainPoints(), kBezierEffectType.kBezierEffectTypeTrainPoint, "train_icon", 0.0f);

                    if(trainOrdersPopUp != null)
                    {
                        trainOrdersPopUp.updateCellBgImageForState(trainOrderModel);
                    }
                }
                // Removal happens for every non-empty id, so the same response is not animated
                // twice.
                responseDataDict.deleteValueForKey(trainOrderId_);
            }
        }

        SCTrainStation trainStation = SCMainController.sharedMainController(true).getTrainStation();
        if (trainStation != null)
            trainStation.displayNotificationIcon(true);
    }
}
