/*
 * Builds and drives the pop-up attribute panel for the object the player has selected on the map.
 * getInstance captures the selection and chooses a manipulation window (when a proposed object
 * exists) or an operation window. It then calls populateUI, which asks a per-type controller for a
 * map holding "Timer" and "Inputs". Input keys are sorted by unlock level, laid out as cells
 * through SCOperationFactory, and the timer strip is drawn. A repeating invoke ticks the speed-up
 * countdown, and a self-rescheduling coroutine ticks the maker boost countdown. The purchase
 * handlers (speed up, boost, buy slot) check resources, pay, then rebuild the panel with
 * populateUI(…, true).
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using BitBenderGames;

public class SCAttributeWindow : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only while still null, so the first instance to wake becomes the one that
    /// getInstance returns.
    /// </summary>
    public static SCAttributeWindow Instance;

    /// <summary>
    /// Chosen in getInstance. Only operation windows fetch controller data in populateUI, and
    /// addNewOperationSprites counts cells from input keys or from manipulation flags depending on
    /// this value.
    /// </summary>
    kAttributeWindowType windowType;
    /// <summary>
    /// isUIRefreshed records whether the current populateUI call is a refresh. It stops
    /// addNewOperationSprites from advancing the page and is passed to the maker controller. When
    /// isHighLightTimer is true, each updateTimerUI tick alternates the remaining-time label
    /// colour.
    /// </summary>
    bool isUIRefreshed = false,
    isHighLightTimer = false;
    /// <summary>
    /// Loaded from timerMap in renderTimerUI and zeroed in Initialize. Together with
    /// speedUpTotalTime and speedUpTotalCost it prices a speed-up as cost/total × remaining,
    /// rounded up.
    /// </summary>
    long speedUpStartTime = 0;
    /// <summary>
    /// Cells are paged in groups of five using currentPageNumber, with pageBulletsCount as the wrap
    /// bound. renderBuySlotButton caches slotPrice and slotPriceType for outputSlotBuyPressed. The
    /// parity of highLightTimerCounter picks the blink colour.
    /// </summary>
    int speedUpTotalTime = 0,
        speedUpTotalCost = 0,
        currentPageNumber = 0,
        pageBulletsCount = 0,
        slotPrice = 0,
        slotPriceType = 0,
        highLightTimerCounter = 0;

    /// <summary>
    /// Map returned by the controller for the selected object's type. Only its "Timer" and "Inputs"
    /// entries are read.
    /// </summary>
    ELMap allItems;
    /// <summary>
    /// Timer description read by renderTimerUI and speedUpButtonTesting. Keys used: Start_Time,
    /// Total_Time, SpeedUp_Cost, Status_Text, is_special_object, name, image_path, Id and
    /// SpeedUp_Currency_Type.
    /// </summary>
    ELMap timerMap;
    /// <summary>
    /// Keys of inputItems in display order after sortInputItems. Position i here becomes operation
    /// cell i.
    /// </summary>
    ELArray inputItemKeys;

    /// <summary>
    /// Currency of the speed-up cost. It selects the coin icon or, for any other value, the gem
    /// icon, and it is passed to the purchase calls.
    /// </summary>
    kGPremiumItemType speedUpPriceType;
    /// <summary>
    /// Copied from the main controller in getInstance and read by nearly every method. Maker-only
    /// paths cast it to SCUIMaker.
    /// </summary>
    SCUIObject selectedObject;
    /// <summary>
    /// The maker's running operations. Index k matches output slot k in outputSprites and
    /// outputSlotTouched.
    /// </summary>
    ELArray outputOperations;

    /// <summary>
    /// Handle of the latest boost-timer coroutine. It is stopped before each restart so that only
    /// one chain of one-second ticks runs.
    /// </summary>
    Coroutine boostUpTimerCoroutinel = null;
    /// <summary>
    /// Hit-test results written by ccTouchBegan for the latest finger-down.
    /// </summary>
    bool isLeftHoneyComb = false,
        isRightHoneyComb = false,
        isBottomInputArea = false;

    /// <summary>
    /// Cached in Initialize and passed as the camera for the screen-point rectangle tests in
    /// ccTouchBegan.
    /// </summary>
    Camera mainCamera = null;

    /// <summary>
    /// OnEnable and OnDisable hook ccTouchBegan to this controller's finger-down event.
    /// SetInputOnLockedArea raises its locked-area flag.
    /// </summary>
    [Tooltip("Blocks Touches To UI")]
    [SerializeField]
    public TouchInputController touchInputController = null;

    [SerializeField]
    public MobileTouchCamera mobileTouchCamera;

    [SerializeField]
    public GameObject AttributeWindowObject;

    [SerializeField]
    public GameObject SCOperationParent;

    [Header("Output Sprites")]
    public RectTransform outputPanelRect;

    /// <summary>
    /// Left and right honeycombs are switched on by addNewOperationSprites according to the cell
    /// count. A touch keeps the window open only inside an active left or right honeycomb, or
    /// anywhere inside BottomInputArea.
    /// </summary>
    [Header("Attribute Winodw Areas")]
    [SerializeField] private RectTransform LeftHoneyComb;
    [SerializeField] private RectTransform RightHoneyComb;
    [SerializeField] private RectTransform BottomHoneyComb;
    [SerializeField] private RectTransform BottomInputArea;

    [SerializeField]
    private GameObject inputWindow;

    [SerializeField]
    private Text makerNameLabel;

    [Header("Speed Up Timer")]
    [SerializeField]
    private Image speedUpTimerBGImg;

    [SerializeField]
    private Button speedUpButton;

    [SerializeField]
    private Image speedUpTimerIcon;

    [SerializeField]
    private Image speedUpGrowbarBg;

    [SerializeField]
    private Image speedUpPriceIcon;

    [SerializeField]
    private Image speedUpItemImage;

    [SerializeField]
    private Image speedUpGrowbarMid;

    [SerializeField]
    private Image speedUpGrowbarEnd;

    [SerializeField]
    private Image speedUpGrowbarStart;

    [SerializeField]
    private Text speedUpTitleLabel;

    [SerializeField]
    private Text speedUpPriceLabel;

    [SerializeField]
    private Text speedUpButtonTextLabel;

    [SerializeField]
    private Text speedUpRemainingTimeLabel;

    [Header("Boost Up Window")]
    [SerializeField]
    private GameObject boostUpWindow;

    [SerializeField]
    private Image boostUpSpeedUpPriceIcon;

    [SerializeField]
    private Text boostUpPriceLabel;

    [SerializeField]
    private Text boostUpLabel;

    [SerializeField]
    private Text boostUpTimeLabel;

    [SerializeField]
    private GameObject boostUpButton;

    [SerializeField]
    private Slider boostupTimerSlider;

    [SerializeField]
    private GameObject boostupTimerBGMask;

    /// <summary>
    /// Pool of output slot views. renderOutputPanel activates the first unlockedSlots entries, so
    /// that count must not exceed the pool size. Entry 0 is hidden whenever the timer strip is
    /// rendered.
    /// </summary>
    [Header("Attribute Window Object")]
    [SerializeField]
    List<SCOutputSprite> outputSpriesList;

    [SerializeField]
    private GameObject outputSlotBuySprite;

    [SerializeField]
    private Image outputSlotPriceIcon;

    [SerializeField]
    private Text outputSlotBuyPriceLabel;

    /// <summary>
    /// Maps each operation key to the value string that addNewOperationSprites hands to
    /// SCOperationFactory.createObjectR.
    /// </summary>
    ELMap inputItems = new ELMap();
    /// <summary>
    /// Operation cell objects created for the operation window. They are deactivated before the
    /// next layout, while manipulation cells are hidden through BigWindowImages in getInstance.
    /// </summary>
    private List<GameObject> operationSprites = new List<GameObject>();
    /// <summary>
    /// The active subset of outputSpriesList, in slot order. It is emptied by
    /// removeOutputPanelSprites.
    /// </summary>
    private List<SCOutputSprite> outputSprites = new List<SCOutputSprite>();
    Vector2 pos;
    float[] value = { 0f, 221f, 442f };
    int index = 1;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Every finger-down while the window is enabled goes through ccTouchBegan, which may close the
    /// window. OnDisable removes the same handler so a hidden window stops reacting.
    /// </summary>
    private void OnEnable()
    {
        touchInputController.OnFingerDown += ccTouchBegan;
    }

    private void OnDisable()
    {
        touchInputController.OnFingerDown -= ccTouchBegan;
    }

    /// <summary>
    /// Resets per-opening state so that nothing from the previously selected object carries over.
    /// Fresh maps replace the old data, the timer strip, output slots, buy button and boost window
    /// are hidden, and the boost mask is set to x-scale 0, an empty bar. RestIndex on the factory
    /// makes cell allocation restart from the first big-window cell. getInstance calls this, and so
    /// does populateUI on refresh.
    /// </summary>
    void Initialize()
    {
        mainCamera = Camera.main;

        pageBulletsCount = 0;
        speedUpStartTime = 0;
        speedUpTotalTime = 0;
        speedUpTotalCost = 0;
        currentPageNumber = 0;
        
        makerNameLabel.enabled = false;
        SCOperationFactory.Instance.RestIndex();
        LeftHoneyComb.gameObject.SetActive(false);
        RightHoneyComb.gameObject.SetActive(false);

        allItems = new ELMap();
        timerMap = new ELMap();
        inputItems = new ELMap();
        inputItemKeys = new ELArray();
        boostUpWindow.SetActive(false);
        boostUpButton.SetActive(true);
        boostupTimerBGMask.transform.localScale = new Vector3(0, 1, 1);
        speedUpButton.gameObject.SetActive(true);
        outputPanelRect.gameObject.SetActive(false);
        speedUpTimerBGImg.gameObject.SetActive(false);

        for (int i = 0; i < outputSpriesList.Count; i++ )
            outputSpriesList[i].gameObject.SetActive(false);

        outputSlotBuySprite.SetActive(false);
    }

    /// <summary>
    /// Only the speed-up button has a real position. The first-operation case and any other
    /// component return the origin.
    /// </summary>
    public Vector2 getPositionForComponent(kAttributeWindowComponentType componentType)
    {
        if (componentType == kAttributeWindowComponentType.kComponentSpeedUpButton)
        {
            Debug.Log("return position of speed up menu here");
            return speedUpButton.transform.position;
        }
        else if (componentType == kAttributeWindowComponentType.kComponentFirstOperation)
        {
            Debug.Log("return position of small input window here");
            return new Vector2(0, 0);
        }
        return new Vector2(0, 0);
    }

    public void SetPosition(Vector2 touchLocation)
    {
        AttributeWindowObject.transform.position = touchLocation;
    }

    public void ShowWindow()
    {
        SetPosition(pos);
    }

    /// <summary>
    /// The selection is read before Initialize runs, and every big-window cell is deactivated so
    /// cells from the previous window disappear. A manipulation window with zero available actions
    /// returns without populating, which leaves the panel in its just-initialized, empty state. The
    /// shared Instance is returned, not necessarily this component.
    /// </summary>
    public SCAttributeWindow getInstance(Vector2 touchLocation)
    {
        selectedObject = SCMainController.sharedMainController().selectedObject_;

        Initialize();
        SCUIObject proposedObject = SCMainController.sharedMainController().proposedObject_;

        for (int i = 0; i < SCOperationFactory.Instance.BigWindowImages.Count; i++)
            SCOperationFactory.Instance.BigWindowImages[i].SetActive(false);

        if (proposedObject != null)
        {
            windowType = kAttributeWindowType.kManipulationWindow;
            if (getManipulationOperationsCount() <= 0)
            {
                return Instance;
            }
        }
        else
        {
            windowType = kAttributeWindowType.kOperationWindow;
        }

        populateUI(touchLocation, false);

        return Instance;
    }

    /// <summary>
    /// Cancels the timer invoke and every coroutine, including the boost timer, before hiding the
    /// root, so no tick touches a closed panel. It also restores the left HUD that populateUI hid.
    /// </summary>
    public void RemoveAttributeWindow()
    {
        CancelInvoke("updateTimerUI");
        CancelInvoke();
        StopAllCoroutines();
        AttributeWindowObject.SetActive(false);
        SCControlLayer.sharedControlLayer().showLeftHud(true);
    }

    public void CredateAttributeWindow()
    {
        AttributeWindowObject.SetActive(true);
    }

    /// <summary>
    /// Runs once a second after renderTimerUI schedules it. The price is recomputed on each tick,
    /// so it falls as time passes. Example: cost 10, total 60 s, remaining 15 s gives 10/60 × 15 =
    /// 2.5, which rounds up to 3. percentComplete is on a 0–100 scale, matching updateProgressBar.
    /// </summary>
    void updateTimerUI()
    {
        int remainingTime = SCUtil.getRemainingTime(speedUpStartTime, speedUpTotalTime);
        string formattedTime = SCUtil.getFormattedTime(remainingTime);
        float percentComplete = SCUtil.getPercentComplete(speedUpStartTime, speedUpTotalTime);
        int speedupPrice = Mathf.CeilToInt(((float)speedUpTotalCost / (float)speedUpTotalTime) * (float)remainingTime);

        if (isHighLightTimer)
        {
            highlightEventTime();
        }

        speedUpPriceLabel.text = speedupPrice.ToString();

        // An empty formatted time still shows an explicit zero label.
        if (formattedTime == "")
            formattedTime = "0 Sec";

        if (remainingTime > 0)
        {
            updateProgressBar(percentComplete);
            speedUpRemainingTimeLabel.text = formattedTime.ToString();
        }
        else
        {
            // Stops further ticks and the boost coroutine before deciding what the panel shows
            // next.
            CancelInvoke("updateTimerUI");
            CancelInvoke();
            StopAllCoroutines();
            speedUpTimerBGImg.gameObject.SetActive(false);

            // If the object is a mole mine or a dock hide attribute window
            sc_kObjectType objectType = selectedObject.getObjectType();
            if (objectType == sc_kObjectType.sc_kObjectTypeMoleMine)
            {
                SCMainController.sharedMainController().hideAttributeWindow();
            }
            else if (objectType == sc_kObjectType.sc_kObjectTypeDock)
            {
                SCMainController.sharedMainController().hideAttributeWindow();
            }
            else
            {
                // Any other object type is rebuilt as a refresh, which re-runs Initialize and
                // reloads the controller data to show the state after the timer finished.
                populateUI(Vector3.zero, true);
            }
        }
    }

    /// <summary>
    /// Even counter values apply the highlight colour and odd values apply black. Because the
    /// counter rises once per tick, the label blinks once per second.
    /// </summary>
    void highlightEventTime()
    {
        if (highLightTimerCounter % 2 == 0)
        {
            speedUpRemainingTimeLabel.color = new Color(255f, 31f, 45f);
        }
        else
        {
            speedUpRemainingTimeLabel.color = new Color(0f, 0f, 0f); ;
        }

        highLightTimerCounter++;
    }

    /// <summary>
    /// Bubble-sorts inputItemKeys in place into ascending order of getVisibleFromLevel. Keys with
    /// no product record count as FLAG_COUNT_MIN_UNLOCKLEVEL. Pass n stops n positions short of the
    /// end, because the largest remaining value has already settled there, so i + 1 stays in range.
    /// Sorting ends after a pass with no swap. Equal levels are never swapped, so their map order
    /// is kept. Example: levels [5,2,2] become [2,5,2] and then [2,2,5] in pass one, and pass two
    /// makes no swap.
    /// </summary>
    void sortInputItems()
    {
        inputItemKeys = inputItems.getAllKeysN();
        int n = 0;
        bool swap = true;
        int numberOfInputItems = inputItems.count();
        while (swap)
        {
            n++;
            swap = false;
            for (int i = 0; i < numberOfInputItems - n; i++)
            {
                string inputKey = inputItemKeys.getStringValueAtIndex(i, "");
                SCVGStorageOperationProduct operationProduct = (SCVGStorageOperationProduct)VGObject.getObjectForKey(inputKey);
                int inputItemVisibleLevel = Constants.FLAG_COUNT_MIN_UNLOCKLEVEL;
                if (operationProduct != null)
                {
                    inputItemVisibleLevel = operationProduct.getVisibleFromLevel();
                }

                string nextInputKey = inputItemKeys.getStringValueAtIndex(i + 1, "");
                SCVGStorageOperationProduct nextOperationProduct = (SCVGStorageOperationProduct)VGObject.getObjectForKey(nextInputKey);
                int nextInputItemVisibleLevel = Constants.FLAG_COUNT_MIN_UNLOCKLEVEL;
                if (nextOperationProduct != null)
                {
                    nextInputItemVisibleLevel = nextOperationProduct.getVisibleFromLevel();
                }

                if (inputItemVisibleLevel > nextInputItemVisibleLevel)
                {
                    ELString nextIk = new ELString(nextInputKey);
                    ELString ik = new ELString(inputKey);
                    inputItemKeys.replaceValueAtIndex(i, nextIk);
                    inputItemKeys.replaceValueAtIndex(i + 1, ik);
                    swap = true;
                }
            }
        }
    }

    public void SetInputOnLockedArea()
    {
        touchInputController.IsInputOnLockedArea = true;
    }

    /// <summary>
    /// Hiding must come first, because addNewOperationSprites only appends and activates cells.
    /// </summary>
    void renderInputOperations()
    {
        removePreviousOperationSprites();
        addNewOperationSprites();
    }

    void removePreviousOperationSprites()
    {
        for (int i = 0; i < operationSprites.Count; i++)
        {
            operationSprites[i].SetActive(false);
        }
    }

    /// <summary>
    /// Expects a 0–100 value. Zero or less empties the bar and hides both caps. Otherwise the fill
    /// is ratio/100 with the start cap shown, and the end cap appears only at exactly 100. Example:
    /// 37.5 gives a fill of 0.375 with the end cap hidden.
    /// </summary>
    void updateProgressBar(float progressRatio)
    {
        float progressPercent = 0f;
        bool isFull = (progressRatio == 100f) ? true : false;

        if (progressRatio <= 0)
        {
            speedUpGrowbarMid.fillAmount = 0;
            speedUpGrowbarEnd.enabled = false;
            speedUpGrowbarStart.enabled = false;
            return;
        }
        else
        {
            progressPercent = progressRatio / 100f;
            speedUpGrowbarStart.enabled = true;
            speedUpGrowbarEnd.enabled = isFull;
            speedUpGrowbarMid.fillAmount = progressPercent;
        }
    }

    /// <summary>
    /// Copies the timer values into fields so that updateTimerUI and speedUpButtonPressed can
    /// reprice later without the map. Example: cost 30, total 600 s, and a remaining time that
    /// becomes 119 after the one-second adjustment gives 0.05 × 119 = 5.95, which is shown as 6.
    /// </summary>
    void renderTimerUI()
    {
        speedUpStartTime = timerMap.getLongValueForKey("Start_Time", 0);
        speedUpTotalTime = timerMap.getIntValueForKey("Total_Time", 0);
        speedUpTotalCost = timerMap.getIntValueForKey("SpeedUp_Cost", 0);

        string statusText = timerMap.getStringValueForKey("Status_Text", "");
        int remainingTime = (int)SCUtil.getRemainingTime(speedUpStartTime, speedUpTotalTime) - 1; // to calculate exact time
        int speedupPrice = Mathf.CeilToInt(((float)speedUpTotalCost / (float)speedUpTotalTime) * (float)remainingTime);
        float percentComplete;

        // Special objects bring their own title and image in the map. Other objects are looked up
        // as a VGObject by their Id, and their thumbnail is loaded.
        if (timerMap.getBoolValueForKey("is_special_object", 0) == true)
        {
            speedUpTitleLabel.text = timerMap.getStringValueForKey("name", "");
            string speedUpImage = timerMap.getStringValueForKey("image_path", "");
            speedUpItemImage.sprite = SCUtil.LoadSprite(speedUpImage);
        }
        else
        {
            string modelKey = timerMap.getStringValueForKey("Id", "");
            VGObject modelObject = VGObject.getObjectForKey(modelKey);
            string speedUpTextureFileName = SCUtil.getThumnailImagePath(modelKey);
            speedUpTitleLabel.text = modelObject.getName();
            speedUpItemImage.sprite = SCUtil.LoadSprite(speedUpTextureFileName);
        }

        speedUpPriceType = (kGPremiumItemType)timerMap.getIntValueForKey("SpeedUp_Currency_Type", 0);

        if (speedUpPriceType == kGPremiumItemType.kItemCoin)
        {
            speedUpPriceIcon.sprite = SCUtil.LoadSprite("Common/coin_icon_medium");
        }
        else
        {
            speedUpPriceIcon.sprite = SCUtil.LoadSprite("Common/gem_icon_medium");
        }
        

        // A zero start time means the process has not started, so the bar stays empty instead of
        // being computed from time zero.
        if (speedUpStartTime > 0)
            percentComplete = SCUtil.getPercentComplete(speedUpStartTime, speedUpTotalTime);
        else
            percentComplete = 0f;

        updateProgressBar(percentComplete);

        if (remainingTime <= 0)  // when the timer completes
        {
            shouldHideTimerComponents(true);
        }
        else
        {
            shouldHideTimerComponents(false);
            string formattedTime = SCUtil.getFormattedTime(remainingTime);
            speedUpRemainingTimeLabel.text = formattedTime;
            // The first tick comes one second later and then repeats every second until
            // updateTimerUI cancels it or the window is removed.
            InvokeRepeating("updateTimerUI", 1, 1);
        }

        speedUpTimerBGImg.gameObject.SetActive(true);

        // activeSelf reflects the flag set just above, so the first output slot is hidden whenever
        // the strip is rendered, leaving room for it.
        if (speedUpTimerBGImg.gameObject.activeSelf)
        {
            outputSpriesList[0].gameObject.SetActive(false);
        }
            
        speedUpButtonTextLabel.text = statusText.ToString();
        speedUpPriceLabel.text = speedupPrice.ToString();
    }

    /// <summary>
    /// True only while the strip object is active and the button component is enabled.
    /// </summary>
    public bool isSpeedUpOptionAvailable()
    {
        return (speedUpTimerBGImg.gameObject.activeSelf && speedUpButton.enabled);
    }

    /// <summary>
    /// Toggles the button object, timer icon, price icon and the price and time labels together.
    /// The strip background and title are controlled separately.
    /// </summary>
    void shouldHideTimerComponents(bool shouldHide)
    {
        speedUpButton.gameObject.SetActive(!shouldHide);
        speedUpTimerIcon.enabled = !shouldHide;
        speedUpPriceIcon.enabled = !shouldHide;
        speedUpPriceLabel.enabled = !shouldHide;
        speedUpRemainingTimeLabel.enabled = !shouldHide;
    }

    /// <summary>
    /// For operation windows, a movable selection gets a white border when it has inputs. In the
    /// timer branch it gets one only if the input count was zero, so the border is added at most
    /// once. With no timer data the speed-up fields are cleared and the strip is hidden. Both
    /// window types then lay out their cells.
    /// </summary>
    void renderAttributeWindow()
    {
        int count = 0;
        if (windowType == kAttributeWindowType.kOperationWindow)
        {
            if (inputItemKeys != null && inputItemKeys.count() > 0)
            {
                count = inputItemKeys.count();

                if (selectedObject.getIsMovable())
                {
                    Color borderColor = new Color(1, 1, 1);
                    selectedObject.addBorders(borderColor, true);
                }
            }

            if (timerMap != null && timerMap.count() > 0)
            {
                if (count == 0 && selectedObject.getIsMovable())
                {
                    Color borderColor = new Color(1, 1, 1);
                    selectedObject.addBorders(borderColor, true);
                }

                renderTimerUI();
            }
            else
            {
                speedUpStartTime = 0;
                speedUpTotalTime = 0;
                speedUpTimerBGImg.gameObject.SetActive(false);
            }
        }
        else if (windowType == kAttributeWindowType.kManipulationWindow)
        {
            count = getManipulationOperationsCount();
        }

        renderInputOperations();
    }

    void addNewOperationSprites()
    {
        Vector3 thePosition;

        int loaderSpriteSize = 100;

        int limitForHorizontalCells = 0;

        int xCounter = 290;
        int yCounter = 265;

        int xCounter_Down = 163;
        int yCounter_Down = 340;
        int pageLimit = 0;
        int startingPoint = 0;

        int operationCount = (windowType == kAttributeWindowType.kOperationWindow) ? inputItemKeys.count() : getManipulationOperationsCount();

        // A fresh opening advances the page and wraps past pageBulletsCount. After Initialize that
        // count is 0, so the page becomes 1. A refresh keeps the page, and the next line lifts 0
        // to 1.
        if (!isUIRefreshed)
        {
            currentPageNumber++;
            currentPageNumber = (currentPageNumber > pageBulletsCount) ? 1 : currentPageNumber;
        }

        currentPageNumber = (currentPageNumber <= 0) ? 1 : currentPageNumber;
        startingPoint = (currentPageNumber - 1) * 5;
        pageLimit = startingPoint + 4;
        pageLimit = (pageLimit < operationCount) ? pageLimit : operationCount - 1;

        if (startingPoint == 0 || startingPoint == pageLimit)
        {
            limitForHorizontalCells = 1;
        }

        limitForHorizontalCells += pageLimit - startingPoint;

        AttributeMaping pageMap = AttributeMaping.Quarter;

        // The number of cells picks the honeycomb layout and the mapping passed to the factory. 0
        // hides all areas, 1–7 is Quarter with the left area only, 8–14 is Half with left and
        // right, and more than 14 is Full with all three.
        if (operationCount <= 0)
        {
            LeftHoneyComb.gameObject.SetActive(false);
            RightHoneyComb.gameObject.SetActive(false);
            BottomHoneyComb.gameObject.SetActive(false);
        }
        else if (operationCount <= 7)
        {
            pageMap = AttributeMaping.Quarter;
            LeftHoneyComb.gameObject.SetActive(true);
            RightHoneyComb.gameObject.SetActive(false);
            BottomHoneyComb.gameObject.SetActive(false);
        }
        else if (operationCount > 7 && operationCount <= 14)
        {
            pageMap = AttributeMaping.Half;
            LeftHoneyComb.gameObject.SetActive(true);
            RightHoneyComb.gameObject.SetActive(true);
            BottomHoneyComb.gameObject.SetActive(false);
        }
        else if (operationCount > 14)
        {
            pageMap = AttributeMaping.Full;
            LeftHoneyComb.gameObject.SetActive(true);
            RightHoneyComb.gameObject.SetActive(true);
            BottomHoneyComb.gameObject.SetActive(true);
        }
        
        // Positions within each group of five go down a column from (290,265) in steps of 100.
        // Slots 3 and 4 of each group use a second column from (163,340) instead. yCounter still
        // advances for those slots: i=0..4 gives y 265, 365, 465, then (163,340) and (163,440),
        // and i=5 returns to (290,765).
        for (int i = 0; i < operationCount; i++)
        {
            thePosition = new Vector3(xCounter, yCounter);
            yCounter += loaderSpriteSize;

            if (i % 5 > 2)
            {
                thePosition = new Vector3(xCounter_Down, yCounter_Down);
                yCounter_Down += loaderSpriteSize;
            }

            // this creates operation not manipulation for input window
            SCOperation operationForIndex = null;

            if (windowType == kAttributeWindowType.kOperationWindow && inputItems != null)
            {
                // Key i of the sorted list plus its value from inputItems is all the factory needs
                // to build the cell.
                string operationKey = inputItemKeys.getStringValueAtIndex(i, "");
                string operationValue = inputItems.getStringValueForKey(operationKey, "");

                operationForIndex = SCOperationFactory.Instance.createObjectR(operationKey, operationValue, thePosition, pageMap);

                if (operationForIndex != null)
                {
                    SCOperation attributeOperation = (SCOperation)operationForIndex;

                    if (attributeOperation.isEnabled())
                    {
                        // Enabled operations are snapped to their parent's origin, so the cell
                        // they sit in decides where they appear.
                        attributeOperation.transform.localPosition = Vector3.zero;
                    }
                }
            }
            else
            {
                // This is for manipulation
                SCManipulationOperation manipulationOperation = getManipulationMenuItemForIndex(i);

                if (manipulationOperation != null)
                {
                    // Receives the computed position first, and is then snapped to its cell origin
                    // like operation cells.
                    manipulationOperation.initialPosition(thePosition);
                    manipulationOperation.transform.localPosition = Vector3.zero;
                }
            }

            // this is to add sprite to list for hiding purpose
            if (operationForIndex != null)
            {
                operationSprites.Add(operationForIndex.gameObject);
            }
        }
    }

    /// <summary>
    /// Without a selection the window closes. Output slots are cleared first so a maker panel never
    /// stays on screen for another object. Each case sets allItems from the controller for that
    /// type. CurrentHabitant is cleared except for habitants, whose controller receives the touch
    /// location, and animals. If allItems is null, timerMap and inputItems keep the maps they held,
    /// which after Initialize are empty.
    /// </summary>
    void generateOperationsArray(Vector3 touchLocation)
    {
        if (selectedObject == null)
        {
            RemoveAttributeWindow();
            return;
        }

        removeOutputPanelSprites();
        sc_kObjectType objectType = selectedObject.getObjectType();

        switch (objectType)
        {
            case sc_kObjectType.sc_kObjectTypePatch:
                {
                    SCCropOperationController cropOperationController = SCCropOperationController.Instance;
                    allItems = cropOperationController.getOperationItems();
                    SCAnimalOperationController.CurrentHabitant = "";
                    break;
                }
            case sc_kObjectType.sc_kObjectTypeTree:
                {
                    SCTreeOperationController tree = new SCTreeOperationController();
                    SCAnimalOperationController.CurrentHabitant = "";
                    allItems = tree.getOperationItems();
                    break;
                }
            case sc_kObjectType.sc_kObjectTypeMoleMine:
                {
                    SCMoleMineOperationController moleMine = new SCMoleMineOperationController();
                    allItems = moleMine.getOperationItems();
                    SCAnimalOperationController.CurrentHabitant = "";
                    break;
                }
            case sc_kObjectType.sc_kObjectTypeDock:
                {
                    SCDockOperationController dock = new SCDockOperationController();
                    allItems = dock.getOperationItems();
                    SCAnimalOperationController.CurrentHabitant = "";
                    break;
                }
            case sc_kObjectType.sc_kObjectTypeMaker:
                {
                    SCUIMaker makerObject = (SCUIMaker)selectedObject;
                    SCMakerOperationController maker = new SCMakerOperationController();
                    allItems = maker.getOperationItems(isUIRefreshed);

                    // The maker name and output panel appear only for a finished maker that
                    // returned operation data. renderOutputPanel needs outputOperations set first.
                    if (makerObject.isConstructionComplete() && allItems != null)
                    {
                        makerNameLabel.enabled = true;
                        VGObject makerInfo = VGObject.getObjectForKey(makerObject.modelObject_.getStoreKey());
                        makerNameLabel.text = makerInfo.getName();
                        outputOperations = makerObject.getMakerOperations();
                        renderOutputPanel(makerObject.getAvailableSlots(), makerObject.canAddSlot());
                    }

                    SCAnimalOperationController.CurrentHabitant = "";
                    break;
                }
            case sc_kObjectType.sc_kObjectTypeHabitant:
                {
                    SCAnimalOperationController animal = new SCAnimalOperationController(touchLocation);
                    allItems = animal.getOperationItems();
                    break;
                }
            case sc_kObjectType.sc_kObjectTypePetHouse:
                {
                    SCPetsOperationController petOperationController = new SCPetsOperationController(touchLocation);
                    allItems = petOperationController.getOperationItems();
                    SCAnimalOperationController.CurrentHabitant = "";
                    break;
                }
            case sc_kObjectType.sc_kObjectTypeObstacle:
                {
                    SCObstacleOperationController obstacle = new SCObstacleOperationController();
                    allItems = obstacle.getOperationItems();
                    SCAnimalOperationController.CurrentHabitant = "";
                    break;
                }
            case sc_kObjectType.sc_kObjectTypeDecoration:
            case sc_kObjectType.sc_kObjectTypeSpecialDecoration:
                SCAnimalOperationController.CurrentHabitant = "";
                break;
            case sc_kObjectType.sc_kObjectTypeAnimal:
                break;
            default:
                SCAnimalOperationController.CurrentHabitant = "";
                break;
        }

        if (allItems != null)
        {
            timerMap = (ELMap)allItems.getValueForKey("Timer");
            inputItems = (ELMap)allItems.getValueForKey("Inputs");
        }

        // Sorting happens here, so inputItemKeys exists only once there is at least one input.
        if (inputItems != null && inputItems.count() > 0)
        {
            sortInputItems();
        }
    }

    /// <summary>
    /// For a boosting maker, returns the product's getBoostUpPrice value when that is positive. For
    /// every other case, including a missing model or product along the chain, it returns 1.
    /// </summary>
    int getBoostedFactor()
    {
        if (isBoostedMaker())
        {
            int boostFactor = 0;

            SCUIMaker makerObject = (SCUIMaker)selectedObject;
            if (makerObject == null)
            {
                return 1;
            }

            SCMaker makerLayer = (SCMaker)makerObject.modelObject_;
            if (makerLayer == null)
            {
                return 1;
            }

            SCVGMakerProduct makerInfo = (SCVGMakerProduct)makerLayer.getVGObject();
            if (makerInfo == null)
            {
                return 1;
            }

            boostFactor = makerInfo.getBoostUpPrice();
            if (boostFactor > 0)
            {
                return boostFactor;
            }
        }

        return 1;
    }

    /// <summary>
    /// The Unity object truth test also rejects a destroyed selection. The result is true only for
    /// a maker whose model reports that it is boosting.
    /// </summary>
    bool isBoostedMaker()
    {
        if (selectedObject && selectedObject.getObjectType() == sc_kObjectType.sc_kObjectTypeMaker)
        {
            SCUIMaker makerObject = (SCUIMaker)selectedObject;
            if (makerObject == null)
            {
                return false;
            }

            SCMaker makerLayer = (SCMaker)makerObject.modelObject_;
            if (makerLayer == null)
            {
                return false;
            }

            if (makerLayer.isMakerBoosting())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Proceeds only if the gem price is affordable and the maker is not already boosting. It pays,
    /// stamps server time as the boost start, redraws the boost window, then replaces the coroutine
    /// handle so exactly one countdown runs. The mask tween fills the bar over 0.1 s and then
    /// shakes it out to 1.2 over 0.5 s.
    /// </summary>
    public void boostUpButtonPressed()
    {
        int boostUpPrice = 0;

        SCUIMaker makerObject = (SCUIMaker)selectedObject;
        if (makerObject == null)
        {
            return;
        }

        SCMaker makerLayer = (SCMaker)makerObject.modelObject_;
        if (makerLayer == null)
        {
            return;
        }

        SCVGMakerProduct makerInfo = (SCVGMakerProduct)makerLayer.getVGObject();
        if (makerInfo == null)
        {
            return;
        }
        boostUpPrice = makerInfo.getBoostUpPrice();
        SCResourceChecker resourceChecker = new SCResourceChecker(selectedObject);
        if (resourceChecker.canPurchaseItemWithPrice(boostUpPrice, kGPremiumItemType.kItemGem, true) == true && makerLayer.isMakerBoosting() == false)
        {

            SCVGMakerProduct vgMakerInfo = (SCVGMakerProduct)makerLayer.getVGObject();
            if (vgMakerInfo != null)
            {
                boostUpPrice = vgMakerInfo.getBoostUpPrice();
                resourceChecker.performPurchaseActionWithPrice("", boostUpPrice, kGPremiumItemType.kItemGem, "BOOST_UP_MAKER");
                long time = VGGameLoader.sharedInstance().getServerTime();
                makerObject.setBoostUpStartUpTime(time);
                updateBoostUpWindow();

                if (boostUpTimerCoroutinel != null)
                    StopCoroutine(boostUpTimerCoroutinel);

                boostUpTimerCoroutinel = StartCoroutine(updateBoostUpTimer(1));

                LeanTween.scaleX(boostupTimerBGMask, 1, 0.1f).setOnComplete(() =>
                {
                    LeanTween.scaleX(boostupTimerBGMask, 1.2f, 0.5f).setEaseShake();
                });
            }
        }
    }

    /// <summary>
    /// Hides the left HUD, which RemoveAttributeWindow restores. A refresh re-initializes
    /// everything first. isUIRefreshed must be set before generateOperationsArray, because the
    /// maker controller and the page logic read it. The boost window is shown only for a maker with
    /// inputs once the user reaches the required level.
    /// </summary>
    public void populateUI(Vector3 touchLocation, bool isUIRefreshCall)
    {
        SCControlLayer.sharedControlLayer().showLeftHud(false);

        if (isUIRefreshCall)
        {
            Initialize();
        }

        SCOperationFactory.Instance.RestIndex();
        isUIRefreshed = isUIRefreshCall;

        if (windowType == kAttributeWindowType.kOperationWindow)
        {
            generateOperationsArray(touchLocation);
        }

        if (selectedObject != null)
        {
            int boostUpLevelUpRequired = SCGameConstants.sharedGameConstants().getBoostUpLevelUpRequired();
            int userLevel = SCGameState.sharedGameState().getUser().getLevel();

            if (selectedObject.getObjectType() == sc_kObjectType.sc_kObjectTypeMaker && inputItems != null && inputItems.count() > 0 && userLevel >= boostUpLevelUpRequired)
            {
                updateBoostUpWindow();
            }
        }

        renderAttributeWindow();
    }

    /// <summary>
    /// Uses the boost-styled bar sprites while the selected maker is boosting, and the plain
    /// sprites otherwise.
    /// </summary>
    void updateProgressBarImage()
    {
        if (isBoostedMaker())
        {
            speedUpGrowbarStart.sprite = SCUtil.LoadSprite("Common/growBarStart_boost");
            speedUpGrowbarEnd.sprite = SCUtil.LoadSprite("Common/growBarEnd_boost");
            speedUpGrowbarMid.sprite = SCUtil.LoadSprite("Common/growBarMid_boost");
        }
        else
        {
            speedUpGrowbarStart.sprite = SCUtil.LoadSprite("Common/growBarStart");
            speedUpGrowbarEnd.sprite = SCUtil.LoadSprite("Common/growBarEnd");
            speedUpGrowbarMid.sprite = SCUtil.LoadSprite("Common/growBarMid");
        }
    }

    /// <summary>
    /// Chooses one of three states. Boosting (start time and remaining both positive) shows the
    /// boosting label, hides the price, shows the remaining time and slider, and restarts the
    /// countdown. A processing maker that is not boosting shows the price and required time but
    /// hides the button. An idle maker shows the same with the button. Both non-boosting states
    /// reset the mask to x-scale 0.
    /// </summary>
    void updateBoostUpWindow()
    {
        boostUpButton.SetActive(false);
        boostUpWindow.SetActive(true);
        boostupTimerBGMask.transform.localScale = Vector3.one;
        SCUIMaker makerObject = (SCUIMaker)selectedObject;
        if (makerObject != null && makerObject.modelObject_ != null)
        {
            SCMaker makerLayer = (SCMaker)makerObject.modelObject_;

            if (makerLayer == null)
            {
                return;
            }
            SCVGMakerProduct makerInfo = (SCVGMakerProduct)makerLayer.getVGObject();

            if (makerLayer.getBoostUpStartTime() > 0 && makerLayer.getBoostUpRemainingTime() > 0)
            {
                ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_BOOSTING);
                boostUpLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_BOOSTING);
                boostUpPriceLabel.enabled = false;
                boostUpSpeedUpPriceIcon.enabled = false;
                boostUpButton.SetActive(false);
                string timeCharacters = SCUtil.getSingleLetterColonFormattedTime((int)(makerLayer).getBoostUpRemainingTime());
                boostUpTimeLabel.text = timeCharacters;
                boostupTimerSlider.value = makerLayer.getBoostUpRemainingPercentage();

                if (boostUpTimerCoroutinel != null)
                    StopCoroutine(boostUpTimerCoroutinel);

                boostUpTimerCoroutinel = StartCoroutine(updateBoostUpTimer(1));
            }
            else
            {
                if (makerLayer.isMakerProcessing())
                {
                    boostUpLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_BOOST);
                    boostUpPriceLabel.enabled = true;
                    boostUpButton.SetActive(false);
                    boostupTimerBGMask.transform.localScale = new Vector3(0, 1, 1);
                    boostUpSpeedUpPriceIcon.enabled = true;

                    if (makerInfo != null)
                    {
                        int boostUpPrice = (int)makerInfo.getBoostUpPrice();
                        boostUpPriceLabel.text = boostUpPrice.ToString();
                    }


                    string timeCharacters = SCUtil.getFormattedTime((int)(makerLayer).getBoostUpTimeRequired());
                    boostUpTimeLabel.text = timeCharacters;
                }
                else
                {
                    boostUpLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_BOOST);
                    boostUpPriceLabel.enabled = true;
                    boostUpButton.SetActive(true);
                    boostupTimerBGMask.transform.localScale = new Vector3(0, 1, 1);
                    boostUpSpeedUpPriceIcon.enabled = true;

                    if (makerInfo != null)
                    {
                        int boostUpPrice = (int)makerInfo.getBoostUpPrice();
                        boostUpPriceLabel.text = boostUpPrice.ToString();
                    }

                    string timeCharacters = SCUtil.getFormattedTime((int)(makerLayer).getBoostUpTimeRequired());
                    boostUpTimeLabel.text = timeCharacters;
                }
            }
        }
    }

    /// <summary>
    /// Waits dt seconds, then reads the remaining boost time. Above zero it schedules itself again
    /// and stores the new handle, forming a one-second chain. At zero or below it stops the chain
    /// and redraws the window, which then takes a non-boosting branch. The label is written after
    /// either branch.
    /// </summary>
    IEnumerator updateBoostUpTimer(float dt)
    {
        yield return new WaitForSeconds(dt);

        SCUIMaker makerObject = (SCUIMaker)selectedObject;
        if (makerObject != null && makerObject.modelObject_ != null)
        {
            SCMaker makerLayer = (SCMaker)makerObject.modelObject_;
            int boostUpDuration = (int)makerLayer.getBoostUpRemainingTime();

            if (boostUpDuration <= 0)
            {
                if (boostUpTimerCoroutinel != null)
                    StopCoroutine(boostUpTimerCoroutinel);

                updateBoostUpWindow();
            }
            else
            {
                boostUpTimerCoroutinel = StartCoroutine(updateBoostUpTimer(1));
            }

            string timeCharacters = SCUtil.getSingleLetterColonFormattedTime(boostUpDuration);
            boostUpTimeLabel.text = timeCharacters;
        }
    }

    /// <summary>
    /// Counts the rotatable, deletable and inventory-movable flags of the proposed object, giving 0
    /// to 3. Zero when nothing is proposed.
    /// </summary>
    int getManipulationOperationsCount()
    {
        SCUIObject proposedObject = SCMainController.sharedMainController().proposedObject_;
        int manipulationCount = 0;

        if (proposedObject)
        {
            if (proposedObject.getIsRotatable())
            {
                manipulationCount++;
            }

            if (proposedObject.getIsDeletable())
            {
                manipulationCount++;
            }


            if (proposedObject.getIsInventoryMovable())
            {
                manipulationCount++;
            }
        }

        return manipulationCount;
    }

    /// <summary>
    /// Honeycomb rectangles count only while active, but the bottom input area counts regardless. A
    /// touch outside all three closes the window through the main controller.
    /// </summary>
    void ccTouchBegan(Vector3 touchPoint)
    {
        isLeftHoneyComb = RectTransformUtility.RectangleContainsScreenPoint(LeftHoneyComb, touchPoint, mainCamera) && LeftHoneyComb.gameObject.activeSelf;
        isRightHoneyComb = RectTransformUtility.RectangleContainsScreenPoint(RightHoneyComb, touchPoint, mainCamera) && RightHoneyComb.gameObject.activeSelf;
        isBottomInputArea = RectTransformUtility.RectangleContainsScreenPoint(BottomInputArea, touchPoint, mainCamera);

        if (!isLeftHoneyComb && !isRightHoneyComb && !isBottomInputArea)
        {
            SCMainController.sharedMainController().removeAttributeWindow(false);
        }
    }

    /// <summary>
    /// slottouched must be a valid index into outputSprites. A maker with an operation in that slot
    /// shows the operation's own boost factor, and every other case shows factor 1.
    /// </summary>
    public void outputSlotTouched(int slottouched)
    {
        int outputCount = outputSprites.Count;
        SCOutputSprite sprite = outputSprites[slottouched];

        // Added boost factor to operation window
        if (selectedObject
        && selectedObject.getObjectType() == sc_kObjectType.sc_kObjectTypeMaker
        && outputOperations != null && outputOperations.count() > slottouched)
        {
            SCMakerOperationModel model = (SCMakerOperationModel)outputOperations.getValueAtIndex(slottouched);
            if (model != null)
            {
                int boostFactor = model.getBoostUpFactor();
                sprite.showOutputSlotItemInfo(boostFactor);
                return;
            }
        }

        sprite.showOutputSlotItemInfo(1);
    }

    /// <summary>
    /// The price is recomputed from the current time, not the last tick. Purchase needs
    /// affordability and more than one second left. Posting is paused around the payment and
    /// speedUpCurrentProcess, and the grid location is read before the speed-up. Afterwards a patch
    /// jumps to the nearest still-growing crop if there is one, a special object closes, and
    /// anything else rebuilds in place. Any failure just closes the window.
    /// </summary>
    public void speedUpButtonPressed()
    {
        int remainingTime = SCUtil.getRemainingTime(speedUpStartTime, speedUpTotalTime);
        int speedupPrice = Mathf.CeilToInt(((float)speedUpTotalCost / (float)speedUpTotalTime) * (float)remainingTime);
        SCResourceChecker resourceChecker = new SCResourceChecker(selectedObject);

        if (resourceChecker.canPurchaseItemWithPrice(speedupPrice, speedUpPriceType, true) && remainingTime > 1)
        {
            SCGameState.sharedGameState().stopPosting();

            bool isSpecialObject = timerMap.getBoolValueForKey("is_special_object", 0);
            string modelKey = "";
            if (isSpecialObject == false)
            {
                modelKey = timerMap.getStringValueForKey("Id", "");
            }
            string spendSource = "SPEEDUP";

            string comment = "";
            if (selectedObject.modelObject_.getStoreKey() != null)
            {
                comment += VGObject.getObjectForKey(selectedObject.modelObject_.getStoreKey()).getName();
            }
            resourceChecker.performPurchaseActionWithPrice("", speedupPrice, speedUpPriceType, spendSource);

            SCTutorialManager tutorialManager = SCGameState.sharedGameState().getTutorialManager();
            kTutorialStep tutorialStep = (kTutorialStep)SCGameState.sharedGameState().getUser().getTutorialStep();

            // Speeding up during either speed-up tutorial step completes that step.
            if (tutorialStep == kTutorialStep.kTutorialSpeedUpBreadAction || tutorialStep == kTutorialStep.kTutorialSpeedUpMakerConsAction)
            {
                tutorialManager.setDone(tutorialStep, 1.0f);
            }

            GridPoint nextProcessPoint = selectedObject.getObjectLocation();
            selectedObject.speedUpCurrentProcess();
            SCGameState.sharedGameState().resumePosting();
            SCMainController.sharedMainController().removeAttributeWindow(false);

            if (selectedObject.getObjectType() == sc_kObjectType.sc_kObjectTypePatch)
            {
                GridPoint nextProcessingGridPoint = SCGameState.sharedGameState().getFarmManager().getCurrentFarm().getNearestGrowingCropModelPoint(nextProcessPoint);
                // Negative x and y mean no crop is still growing, so the current panel is rebuilt
                // instead of moving to another crop.
                if (nextProcessingGridPoint.x < 0 && nextProcessingGridPoint.y < 0)
                {
                    populateUI(Vector3.zero, true);
                }
                else
                {
                    SCMainController.sharedMainController().removeAttributeWindow(false);
                    SCMainController.sharedMainController().confirmMove();
                    SCUIObject nextProcessingCrop = SCMainController.sharedMainController().getGridController().getUIObjectAtModelPoint(nextProcessingGridPoint);

                    if (nextProcessingCrop != null)
                    {
                        Vector2 cropPosition = SCSettings.GetPositionAtGridPoint(nextProcessingGridPoint);
                        cropPosition = MobileTouchCamera.Instance.main.WorldToScreenPoint((Vector3)cropPosition);
                        // The next crop becomes the selection before the window is created,
                        // because getInstance reads the selection from the main controller.
                        nextProcessingCrop.setObjectTouchState(sc_kObjectTouchState.sc_kObjectTouchStateShowAttribute);
                        SCMainController.sharedMainController().selectedObject_ = nextProcessingCrop;
                        SCMainController.sharedMainController().createAttributeWindow(nextProcessingCrop.transform.position);
                    }
                }
            }
            else if (isSpecialObject)
            {
                SCMainController.sharedMainController().removeAttributeWindow(false);
            }
            else
            {
                // Rebuilds the panel, then reactivates the root object after the close performed
                // above.
                populateUI(Vector3.zero, true);
                AttributeWindowObject.SetActive(true);
            }
            SoundManager.sharedSoundManager().playSpeedUpEffect();
        }
        else
        {
            SCMainController.sharedMainController().removeAttributeWindow(false);
        }
    }

    /// <summary>
    /// Fills action slots in the fixed order move, delete, rotate, skipping unavailable ones. Index
    /// 0 takes the first available action, index 1 takes delete only when move is also present and
    /// otherwise rotate, and index 2 takes rotate. Example: movable and rotatable but not deletable
    /// gives index 0 move and index 1 rotate. At most one flag is set per call, so each call uses
    /// exactly one factory cell. Returns null with no proposed object.
    /// </summary>
    public SCManipulationOperation getManipulationMenuItemForIndex(int index)
    {
        bool moveFlag = false;
        bool deleteFlag = false;
        bool rotateFlag = false;
        SCUIObject proposedObject = SCMainController.sharedMainController().proposedObject_;

        if (proposedObject == null)
        {
            return null;
        }

        if (index == 0)
        {
            if (proposedObject.getIsInventoryMovable())
            {
                moveFlag = true;
            }
            else if (proposedObject.getIsDeletable())
            {
                deleteFlag = true;
            }
            else if (proposedObject.getIsRotatable())
            {
                rotateFlag = true;
            }
        }

        if (index == 1)
        {
            if (proposedObject.getIsDeletable() && proposedObject.getIsInventoryMovable())
            {
                deleteFlag = true;
            }
            else if (proposedObject.getIsRotatable())
            {
                rotateFlag = true;
            }
        }

        if (index == 2)
        {
            if (proposedObject.getIsRotatable())
            {
                rotateFlag = true;
            }
        }

        SCManipulationOperation sprite = null;

        if (moveFlag)
        {
            // The current factory cell is converted: any operation component on it is destroyed,
            // which Unity defers to the end of the frame, a manipulation component is added, and
            // the cell and its background are shown. Incrementing the factory index gives the next
            // call the following cell.
            SCOperation obj = SCOperationFactory.Instance.BigWindowImages[SCOperationFactory.Instance.GetCurrentIndex()].GetComponent<SCOperation>();
            if (obj != null)
            {
                Destroy(obj);
            }

            SCManipulationOperation manipulationOperation = (SCManipulationOperation)SCOperationFactory.Instance.BigWindowImages[SCOperationFactory.Instance.GetCurrentIndex()].AddComponent(typeof(SCManipulationOperation));
            SCOperationFactory.Instance.BigWindowImages[SCOperationFactory.Instance.GetCurrentIndex()].SetActive(true);
            SCOperationFactory.Instance.SetCellBG(SCOperationFactory.Instance.GetCurrentIndex(), true);

            manipulationOperation.Initialize();
            SCManipulationOperation ss = manipulationOperation.spriteWithImageR("inventory_n");

            SCOperationFactory.Instance.index++;
            sprite = ss;
            sprite.setOperationType(sc_kManipulationType.sc_move);
        }

        if (deleteFlag)
        {
            SCOperation obj = SCOperationFactory.Instance.BigWindowImages[SCOperationFactory.Instance.GetCurrentIndex()].GetComponent<SCOperation>();
            if (obj != null)
            {
                Destroy(obj);
            }

            SCManipulationOperation manipulationOperation = (SCManipulationOperation)SCOperationFactory.Instance.BigWindowImages[SCOperationFactory.Instance.GetCurrentIndex()].AddComponent(typeof(SCManipulationOperation));
            SCOperationFactory.Instance.BigWindowImages[SCOperationFactory.Instance.GetCurrentIndex()].SetActive(true);
            SCOperationFactory.Instance.SetCellBG(SCOperationFactory.Instance.GetCurrentIndex(), true);

            manipulationOperation.Initialize();
            SCManipulationOperation ss = manipulationOperation.spriteWithImageR("trash_n");

            SCOperationFactory.Instance.index++;
            sprite = ss;
            sprite.setOperationType(sc_kManipulationType.sc_delete);
        }

        if (rotateFlag)
        {
            SCOperation obj = SCOperationFactory.Instance.BigWindowImages[SCOperationFactory.Instance.GetCurrentIndex()].GetComponent<SCOperation>();
            if (obj != null)
            {
                Destroy(obj);
            }

            SCManipulationOperation manipulationOperation = (SCManipulationOperation)SCOperationFactory.Instance.BigWindowImages[SCOperationFactory.Instance.GetCurrentIndex()].AddComponent(typeof(SCManipulationOperation));
            SCOperationFactory.Instance.BigWindowImages[SCOperationFactory.Instance.GetCurrentIndex()].SetActive(true);
            SCOperationFactory.Instance.SetCellBG(SCOperationFactory.Instance.GetCurrentIndex(), true);

            manipulationOperation.Initialize();
            SCManipulationOperation ss = manipulationOperation.spriteWithImageR("rotation_button_simple");

            SCOperationFactory.Instance.index++;
            sprite = ss;
            sprite.setOperationType(sc_kManipulationType.sc_rotate);
        }

        if (sprite != null)
        {
            sprite.setKey(Constants.KEY_COLLECT_ACTION);
        }

        return sprite;
    }

    /// <summary>
    /// Removes the object's borders, then shows a confirmation popup with its thumbnail. The
    /// proposed object is saved before the window closes and written back afterward, so the main
    /// controller still points at it while the popup is open.
    /// </summary>
    public void openDeleteObjectPopup()
    {
        string filename = "";
        Sprite objectSprite = null;
        filename = SCUtil.getThumnailImagePath(SCMainController.sharedMainController().proposedObject_.modelObject_.getStoreKey());
        objectSprite = SCUtil.LoadSprite(filename);
        SCMainController.sharedMainController().proposedObject_.removeBorders();
        SCDeleteObjectConfirm popUp = SCDeleteObjectConfirm.getInstance(objectSprite, SCMainController.sharedMainController().proposedObject_);
        SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(popUp);
        SCUIObject proposedObject = SCMainController.sharedMainController().proposedObject_;
        SCMainController.sharedMainController().removeAttributeWindow(false);
        SCMainController.sharedMainController().proposedObject_ = proposedObject;
    }

    /// <summary>
    /// Resets and hides only the active slots, then empties the active list. The pooled views in
    /// outputSpriesList stay available for reuse.
    /// </summary>
    void removeOutputPanelSprites()
    {
        for (int i = 0; i < outputSprites.Count; i++)
        {
            outputSprites[i].Reset();
            outputSprites[i].gameObject.SetActive(false);
        }

        outputSlotBuySprite.SetActive(false);
        outputSprites.Clear();
    }

    /// <summary>
    /// Activates one pooled view per unlocked slot. The buy button appears only when more slots can
    /// be added. Slot contents are drawn from outputOperations when present.
    /// </summary>
    void renderOutputPanel(int unlockedSlots, bool canAddMoreSlots)
    {
        removeOutputPanelSprites();
        outputPanelRect.gameObject.SetActive(true);

        for (int i = 0; i < unlockedSlots; i++)
        {
            outputSprites.Add(outputSpriesList[i]);
            outputSpriesList[i].gameObject.SetActive(true);
        }

        if (canAddMoreSlots)
        {
            renderBuySlotButton();
        }
        else
        {
            outputSlotBuySprite.SetActive(false);
        }

        if (outputOperations != null)
        {
            populateOutputSprites();
        }
    }

    /// <summary>
    /// Operations beyond the number of active slots are not drawn. Example: 3 slots and 5
    /// operations draw the first 3.
    /// </summary>
    void populateOutputSprites()
    {
        int count = outputSprites.Count;
        int outputOperationsCount = outputOperations.count();
        for (int i = 0; i < outputOperationsCount; i++)
        {
            SCMakerOperationModel operationModel = (SCMakerOperationModel)outputOperations.getValueAtIndex(i);
            string modelId = operationModel.getMetaId();

            if (i < count)
            {
                outputSprites[i].renderOutputItemTexture(modelId);
            }
        }
    }

    /// <summary>
    /// The available-slot count is used as a zero-based index, which points at the next slot to
    /// buy. Missing slot info gives price 0 and type 2. Type 1 shows the gem icon, and any other
    /// type shows the coin icon.
    /// </summary>
    void renderBuySlotButton()
    {
        outputSlotBuySprite.SetActive(true);
        SCUIMaker makerObject = (SCUIMaker)selectedObject;
        SCVGSlotsInfo vgSlotsInfo = makerObject.getSlotInfoForIndex(makerObject.getAvailableSlots());

        if (vgSlotsInfo != null)
        {
            slotPrice = vgSlotsInfo.getPrice();
            slotPriceType = vgSlotsInfo.getPriceType();
        }
        else
        {
            slotPrice = 0;
            slotPriceType = 2;
        }

        if (slotPriceType == 1)
        {
            outputSlotPriceIcon.sprite = SCUtil.LoadSprite("Common/gem_icon_small");
        }
        else
        {
            outputSlotPriceIcon.sprite = SCUtil.LoadSprite("Common/coin_icon_small");
        }

        outputSlotBuyPriceLabel.text = slotPrice.ToString();
    }

    /// <summary>
    /// Posting stays paused for the whole purchase and resumes on both paths. On success the slot
    /// is added before payment, then a refresh redraws the panel with the new slot. On failure the
    /// window closes.
    /// </summary>
    public void outputSlotBuyPressed()
    {
        SCUIMaker makerObject = (SCUIMaker)selectedObject;
        SCResourceChecker resourceChecker = new SCResourceChecker(makerObject);
        SCGameState.sharedGameState().stopPosting();

        if (resourceChecker.canPurchaseItemWithPrice(slotPrice, (kGPremiumItemType)slotPriceType, true) == true)
        {
            makerObject.addSlot();
            resourceChecker.performPurchaseActionWithPrice("", slotPrice, (kGPremiumItemType)slotPriceType, "MAKERSLOTBUY");

            SoundManager.sharedSoundManager().playSpeedUpEffect();
            populateUI(new Vector2(0, 0), true);
        }
        else
        {
            SCMainController.sharedMainController().removeAttributeWindow(false);
        }

        SCGameState.sharedGameState().resumePosting();
    }

    public void HideInformationBox()
    {
        SCControlLayer.sharedControlLayer().hideInformationBox(false);
    }
}
