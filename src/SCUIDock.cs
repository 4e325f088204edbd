/*
 * Displays a dock model on the map and shows its reward icons. Initialize binds the SCDockModel
 * and creates the icon list. replaceImagewithCCbi then binds the shared SCDock and plays the
 * animation for the model's current state, and a touch on the SCDock child replays it while the
 * dock is free. renderOutputs stacks one hidden sprite per reward key under outputNode and reveals
 * only the top one. Each removeOutPutIconAndPlayConfettiEffect call destroys that top sprite and
 * reveals the next, so icons appear one at a time in reward-key order.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCUIDock : SCUIObject
{
    bool isTouchable;
    /// <summary>
    /// Shared SCDock taken from SCDock.getInstance in replaceImagewithCCbi; it stays null until
    /// then, and playAnimation does nothing while it is null.
    /// </summary>
    private SCDock Dock_;	
    private SCDockModel modelObject_;
    /// <summary>
    /// Glow behind the reward icons: renderOutputs turns it on when at least one reward key exists,
    /// and only a remove-all call turns it off.
    /// </summary>
    public GameObject SunBrust;

    [SerializeField] private GameObject outputNode;

    private int removeOutPutTag_;

    public SCUIDock(SCDockModel modelObject, Vector3 point): base(modelObject, point)
    {
        isCcbi_ = true;
        isTouchable = true;
        modelObject_ = modelObject;
        removeOutPutTag_ = 0;
    }

	public override void Initialize(SCObject pModelObject, Vector2 position, int ZIndexOffset = 5041)
	{
		base .Initialize ( pModelObject,  position,  ZIndexOffset);
		isCcbi_ = true;
		isTouchable = true;
		modelObject_ = (SCDockModel)pModelObject;
		removeOutPutTag_ = 0;

        // The list must exist before renderOutputs or removeOutPutIconAndPlayConfettiEffect runs,
        // since both use it without a null check.
        outputSpritesArray = new List<GameObject>();
	}

	/** Used to (Switch)case anims
	 * 
	 */
	public void playAnimation()
	{
		if(Dock_ !=null)
		{
			kDockState state =modelObject_.getDockState();
			Dock_.playAnimation(state);
		}
	}

	/** Check if mine can be moved
	 * 
	 *  @return false
	 */
	public override bool getIsMovable()
	{
		return false;
	}
	/** used to handle event touches
	 * 
	 */
	public void activateTouch()
	{
		isTouchable = true ;
	}
	/** Check if mine can be rotated
	 * 
	 *  @return false
	 */
	public bool getIsRotatable()
	{
		return false;
	}
	/** Check if mine can be deleted
	 * 
	 *  @return false
	 */
	public bool getIsDeletable()
	{
		return false;
	}
	/** To replace image
	 * 
	 */
	public void replaceImagewithCCbi(bool isNewCreation)
	{

		SCDock dock = SCDock.getInstance();
		Dock_ = dock;
		playAnimation();
	}

	// used in inventory - to check if object can be moved
	public bool getIsInventoryMovable()
	{
		return false;
	}
		
	/** Method to get state of Dock
	 * 
	 */

	public kDockState getMineState(){
		return modelObject_.getDockState();
	}

	public bool confirmToucheOnMine(GridPoint modelPoint,Vector3 pixelPoint){
		bool touchOnMine = false;
		// Hit-testing is left to the SCDock found among this object's children; with no such child
		// the touch counts as missed.
		SCDock dock = GetComponentInChildren <SCDock>();
		if(dock){
			touchOnMine = dock.handleSingleTouchEvent(modelPoint,pixelPoint);

			SC.Log("MoleMine confirmToucheOnMine : %d" +touchOnMine);
			if(touchOnMine){
				kDockState state = modelObject_.getDockState();
				if(state == kDockState.kDockStateFree){
					// Only a free dock replays its animation on touch, and the replay goes through
					// the Dock_ field, not the child found above.
					Dock_.playAnimation(state);

				}
			}
		}
		return touchOnMine;
	}

	// called when dock is clicked.
	public override void speedUpCurrentProcess()
	{
		// Call expedite processing method for current dock.
		SCGameState.sharedGameState().GetDockManager().speedUpCurrentProcess();
	}

	public void renderOutputs(){

        // Icons are built only in the free and completed states; any other state, a null reward
        // map or a null or empty key list leaves the current icons as they are.
        kDockState state = modelObject_.getDockState();
        if(state == kDockState.kDockStateFree || 
            state == kDockState.kDockStateCompleted){
            ELMap map = modelObject_.getRewardMeta();
            if(null == map) 
            {
                return;
            }
            ELArray keysArray = map.getAllKeysN();

            if(keysArray != null){
                int itemsCount = keysArray.count();
             
                if(itemsCount > 0) {
                    
                    SunBrust.SetActive(true);

                    removeOutPutTag_ = 0; // intialize the tag incase any reward items did not get cleared to accomodate new one.

                    // Keys are walked in groups of five, rounded up: 7 keys give 7 / 5 = 1, plus 1
                    // for the remainder, so 2 groups.
                    int groupingCount = itemsCount / 5;

                    if(itemsCount % 5 != 0)
                        groupingCount++;

                    for (int remValue = 0; remValue < groupingCount; remValue++) {
                    
                        // Each group starts at index itemsCount - 1 - 5 * group and steps down at
                        // most five times, stopping at 0. With 7 keys, group 0 visits 6, 5, 4, 3,
                        // 2 and group 1 visits 1, 0, so every key is visited once, last key first.
                        int reverseValue = itemsCount - (5 * remValue + 1);
                        
                        int rememberVal = 0;
                        if(reverseValue < 5)
                        {
                            rememberVal = 4 - reverseValue;
                        }

                        for(int i = reverseValue; i >= reverseValue - 4 && i >= 0 ; i-- )
                        {
                            rememberVal ++;
                            
							string itemKey = keysArray.getStringValueAtIndex (i, ""); 

                            if(itemKey.Length>0)
                            {
                                // The raw key goes to the dock manager with the "-" separator, and
                                // an empty result adds no icon.
                                string key_value = SCGameState.sharedGameState().GetDockManager().truncateAndGetItemKey(itemKey, "-");

                                if(key_value.Length>0) 
                                {
                                    string imageName="Common/large_coin_icon";
                                    if(key_value== "large_gem_icon")
                                    {
                                        imageName="Common/large_gem_icon";
                                    }
                                    else if (key_value == "2_2_1")
                                    {
                                        imageName="Common/large_coin_icon";
                                    }   
                                    else
                                    {
                                        imageName = SCUtil.getThumnailImagePath(key_value);
                                    }

                                    // reward for dock
                                    GameObject tempObj = new GameObject();
                                    SpriteRenderer tempSprite = tempObj.AddComponent<SpriteRenderer>();
                                    tempSprite.sprite = SCUtil.LoadSprite(imageName);
                                    tempSprite.sortingLayerName = "Items";
                                    tempSprite.sortingOrder = 55;
                                    // Every icon sits at outputNode's origin at unit scale, so the
                                    // icons overlap and only the active one shows.
                                    tempObj.transform.SetParent(outputNode.transform);
                                    tempObj.transform.localPosition = Vector3.zero;
                                    tempObj.transform.localScale = Vector3.one;
                                    
                                    outputSpritesArray.Add(tempObj);
                                    
                                    // Icons start hidden; the one added last, built from the first
                                    // reward key, is revealed after the loop.
                                    tempObj.SetActive(false);
                                }        
                            }     
                                                    
                        }
                    }
                    if(outputSpritesArray.Count>0)
                        outputSpritesArray[outputSpritesArray.Count-1].SetActive(true);
                    
                }
            }   
         }
    }

    private List<GameObject> outputSpritesArray;

    /// <summary>
    /// Pops and destroys the visible icon and reveals the one below it, and does nothing to the
    /// list when it is empty. isRemoveAll only hides SunBrust and still removes one icon, so
    /// clearing the stack takes one call per icon.
    /// </summary>
    public void removeOutPutIconAndPlayConfettiEffect(bool isRemoveAll)
    {
        if(isRemoveAll)
		{
			SunBrust.SetActive(false);
		}

        if(outputSpritesArray.Count > 0){

            GameObject sprite = outputSpritesArray[outputSpritesArray.Count -1];

            outputSpritesArray.Remove(outputSpritesArray[outputSpritesArray.Count-1]);
            Destroy(sprite);
            if(outputSpritesArray.Count>0)
                outputSpritesArray[outputSpritesArray.Count-1].SetActive(true);
        }
    }

}
