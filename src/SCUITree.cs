/// <summary>
/// Displays a tree on the farm grid and passes touches and tool actions to its SCTrees model. The
/// animation name comes from the model's state on each refresh. It is played on a prefab that is
/// created on first use, and the prefab's SCTreeUI calls back into completedAnimationSequenceNamed
/// when a sequence ends. Removing a withered tree takes two steps: removeWitheredTree checks the
/// tool count and starts the chop animation, then the completion callback consumes the item and
/// removes the model from the grid and the farm manager. The constructor and Initialize reset the
/// same fields and rebuild the hit polygon from the model's poly points.
/// </summary>
public class SCUITree : SCUIObject
{
    /// <summary>
    /// Resource folder prefix for the tree prefab. It stays empty until replaceImagewithCCbi
    /// resolves it, and createTreeAnimation loads path + "tree" from it.
    /// </summary>
    private string path;
    /// <summary>
    /// Child SCTreeUI taken from the instantiated prefab. It is null until createTreeAnimation
    /// succeeds; resetTreeState and displayWeitheredImage return early while it is null.
    /// </summary>
    private SCTreeUI animatedTree_;
    private SCPolygon polygonShap_;
    /// <summary>
    /// View-side state kept apart from the model's getState. It is set to removing once the chop
    /// animation starts, and getCurrentState returns it.
    /// </summary>
    private sc_kTreeState currentState_;
    private SCTreeRevivalNotifier treeNotifier_;
    private sc_kHelpType helpStatus_;
    private bool updateNotification_;
    /// <summary>
    /// genratePolygon reads the meta poly points of the model passed to base, so that model must be
    /// an SCTrees with at least two points.
    /// </summary>
    public SCUITree(SCTrees tree, UnityEngine.Vector2 position)
      : base(tree, position, 6035)
    {
        this.isCcbi_ = true;
        this.treeNotifier_ = null;
        this.animatedTree_ = null;
        this.polygonShap_ = null;
        this.path = "";
        this.helpStatus_ = sc_kHelpType.sc_kHelpTypeNone;
        this.currentState_ = sc_kTreeState.sc_kTreeStateGrowing;
        this.updateNotification_ = false;
        this.genratePolygon();
    }

    /// <summary>
    /// Runs the same field reset as the constructor after base.Initialize, so a reused view starts
    /// with no prefab reference and gets a polygon built for the new position.
    /// </summary>
    public override void Initialize(SCObject pModelObject, UnityEngine.Vector2 position, int ZIndexOffset = 5041)
    {
        base.Initialize(pModelObject, position, ZIndexOffset);

        this.isCcbi_ = true;
        this.treeNotifier_ = null;
        this.animatedTree_ = null;
        this.polygonShap_ = null;
        this.path = "";
        this.helpStatus_ = sc_kHelpType.sc_kHelpTypeNone;
        this.currentState_ = sc_kTreeState.sc_kTreeStateGrowing;
        this.updateNotification_ = false;
        this.genratePolygon();
    }

    /// <summary>
    /// Forces the withered animation whatever the model state is, and does nothing before the
    /// prefab exists.
    /// </summary>
    private void displayWeitheredImage()
    {
        string animationState = Constants.WITHERED_ANIMATION;
        if (this.animatedTree_ == null)
            return;
        this.animatedTree_.changeState(animationState);
    }

    /// <summary>
    /// Hides this object's own sprite and parents the prefab instance under this transform;
    /// SetParent with false keeps the instance's local coordinates. If the prefab is missing, the
    /// static sprite stays visible.
    /// </summary>
    private void createTreeAnimation()
    {
        UnityEngine.GameObject prefab = SCUtil.LoadGameObject(this.path + "tree");
        if (prefab == null)
            return;
        this.gameObject.GetComponent<UnityEngine.SpriteRenderer>().enabled = false;
        UnityEngine.GameObject treeObject = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(prefab);
        treeObject.transform.SetParent(this.transform, false);
        this.animatedTree_ = treeObject.GetComponent<SCTreeUI>();
        if (this.animatedTree_ == null)
            return;
        // Lets SCTreeUI report finished sequences back to completedAnimationSequenceNamed.
        this.animatedTree_.setDelegate(this);
        this.isCcbi_ = true;
    }

    private void unscheduleSelectors()
    {
    }

    /// <summary>
    /// Switches from the static sprite to the animated prefab. For a new generation the harvest
    /// time is stamped with the server time, so growth is counted from now.
    /// </summary>
    public override void replaceImagewithCCbi(bool isNewGeneration)
    {
        if (isNewGeneration)
        {
            long serverTime = VGGameLoader.sharedInstance().getServerTime();
            ((SCTrees)this.modelObject_).setHarvestTime(serverTime);
        }
        ((SCTrees)this.modelObject_).getState();
        // The folder is resolved only once; later calls reuse the cached path.
        if (this.path.CompareTo("") == 0)
            this.path = SCUtil.getResourceFolderPath(((SCTrees)this.modelObject_).getVGObject(), kGResourceType.kGResourceTypeZip);
        if (this.animatedTree_ == null)
            this.createTreeAnimation();
        this.displayTree(true);
        this.updateOrientationOnLoad(this.modelObject_.getOrientation());
    }

    /// <summary>
    /// Maps the model state to an animation name. A state not listed, such as removing, returns
    /// null.
    /// </summary>
    private string getAnimationState()
    {
        string animationState = null;
        switch (((SCTrees)this.modelObject_).getState())
        {
            case sc_kTreeState.sc_kTreeStateWithered:
                animationState = Constants.WITHERED_ANIMATION;
                break;
            case sc_kTreeState.sc_kTreeStateGrowing:
                animationState = Constants.GROWING_ANIMATION;
                break;
            case sc_kTreeState.sc_kTreeStateFullyGrown:
                animationState = Constants.GROWN_ANIMATION;
                break;
            case sc_kTreeState.sc_kTreeStateCollectingFruits:
                UnityEngine.Debug.Log("collecting fruits");
                animationState = Constants.COLLECTING_FRUITS_ANIMATION;
                break;
        }
        return animationState;
    }

    private void DisplayCollectFruitAnim()
    {
        string animState = Constants.COLLECTING_FRUITS_ANIMATION;
        this.resetTreeState(animState, true);
    }

    /// <summary>
    /// Asks the model to collect at this world position. The collect animation plays only when the
    /// model reports success, and that result is returned to the caller.
    /// </summary>
    private bool collectFruits()
    {
        bool collected = ((SCTrees)this.modelObject_).collectFruits((UnityEngine.Vector2)this.transform.position);
        if (collected)
            this.DisplayCollectFruitAnim();
        return collected;
    }

    /// <summary>
    /// Refreshes the displayed animation from the model state. dt is not read, so
    /// speedUpCurrentProcess can call this directly with 0.
    /// </summary>
    private void cropTimer(float dt)
    {
        ((SCTrees)this.modelObject_).getState();
        this.displayTree(true);
    }

    /// <summary>
    /// Checks run in order. Collect on a fully grown tree gives success, or resource overflow when
    /// collection fails. Any other tree that is not withered fails. On a withered tree the two
    /// revival keys return done, and any other key except collect tries removal. Example: collect
    /// on a withered tree passes every check and ends in fail.
    /// </summary>
    public kGOperationCollisionResult handleCollisionOnObject(string key)
    {
        if (key.CompareTo(Constants.KEY_COLLECT_ACTION) == 0 && ((SCTrees)this.modelObject_).getState() == sc_kTreeState.sc_kTreeStateFullyGrown)
            return !this.collectFruits() ? kGOperationCollisionResult.kCollisionResourceOverFlow : kGOperationCollisionResult.kCollisionSuccess;
        if (((SCTrees)this.modelObject_).getState() != sc_kTreeState.sc_kTreeStateWithered)
            return kGOperationCollisionResult.kCollisionFail;
        if (key.CompareTo("revival_request") == 0)
        {
            SCGameState sharedGameState = SCGameState.sharedGameState(true);
            sharedGameState.getTreeRevivalManager();
            return kGOperationCollisionResult.kCollisionDone;
        }
        if (key.CompareTo("revival_announcement") == 0)
            return kGOperationCollisionResult.kCollisionDone;
        if (key.CompareTo(Constants.KEY_COLLECT_ACTION) != 0 && ((SCTrees)this.modelObject_).getState() == sc_kTreeState.sc_kTreeStateWithered)
            return this.removeWitheredTree() ? kGOperationCollisionResult.kCollisionSuccess : kGOperationCollisionResult.kCollisionResourceLow;
        return kGOperationCollisionResult.kCollisionFail;
    }

    private void postMessageOnFacebookWall(float dt)
    {
    }

    /// <summary>
    /// The tool key comes from the product's withered operation. For key "3_5_2" the count already
    /// taken by chops still animating is subtracted from storage: with 2 stored and 2 taken none is
    /// left, and the checker is asked for 2+1 = 3. Otherwise the taken count rises by one and the
    /// chop starts; storage is charged only when the animation completes.
    /// </summary>
    private bool removeWitheredTree()
    {
        string key = ((SCVGTreeProduct)this.modelObject_.getVGObject()).getWitheredOperation().getKey();
        int countForKey = SCCentralStorageWrapper.sharedStorageWrapper(true).getCountForKey(key);
        int consumedCount = 0;
        if (key.CompareTo("3_5_2") == 0)
            consumedCount = SCGameState.sharedGameState(true).getConsumedAxeCount();
        if (countForKey - consumedCount > 0)
        {
            if (key.CompareTo("3_5_2") == 0)
                SCGameState.sharedGameState(true).setConsumedAxeCount(++consumedCount);
            this.resetTreeState(Constants.REMOVE_WITHERED_TREE_TAG, true);
            SoundManager.sharedSoundManager(true).playChopTreeEffect();
            this.currentState_ = sc_kTreeState.sc_kTreeStateRemoving;
            return true;
        }
        // One more than the count already taken, so the request covers the pending chops and this
        // one.
        int quantity = consumedCount + 1;
        new SCResourceChecker(this).checkResourcesAvailablity(key, quantity, ELLocaleManager.EL_LOCAL_VALUE_CHAR("MESSAGE_NOT_ENOUGH_TOOL_AXE"));
        return false;
    }

    /// <summary>
    /// Shows the withered animation once the model's harvest count reaches the meta harvest
    /// frequency; below that nothing changes.
    /// </summary>
    public void CheckTreeState__()
    {
        if (((SCTrees)this.modelObject_).current_harvest_count_ < ((SCTrees)this.modelObject_).getMetaModel().getHarvestFrequency())
            return;
        this.displayWeitheredImage();
    }

    /// <summary>
    /// While visiting a neighbor, the tree returns to "tree1" whatever sequence finished.
    /// Otherwise, the end of the chop sequence completes removal, and any other finished sequence
    /// falls back to the animation for the current state.
    /// </summary>
    public void completedAnimationSequenceNamed(string name)
    {
        if (SCGameState.sharedGameState(true).getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor)
        {
            this.animatedTree_.changeState("tree1");
        }
        else
        {
            if (name.Equals(Constants.REMOVE_WITHERED_TREE_TAG))
            {
                SCTreeRevival revivalModelByTreeObject = SCGameState.sharedGameState(true).getTreeRevivalManager().getTreeRevivalModelByTreeObject((SCTrees)this.modelObject_);
                // With no revival record for this tree, posting is paused before the removal steps
                // run.
                if (revivalModelByTreeObject == null)
                    SCGameState.sharedGameState(true).stopPosting();
                string key = ((SCVGTreeProduct)this.modelObject_.getVGObject()).getWitheredOperation().getKey();
                if (key.CompareTo("3_5_2") == 0)
                {
                    // Undoes the increment made in removeWitheredTree, because the real item is
                    // consumed from storage just below.
                    int consumedAxeCount = SCGameState.sharedGameState(true).getConsumedAxeCount();
                    SCGameState.sharedGameState(true).setConsumedAxeCount(--consumedAxeCount);
                }
                SCCentralStorageWrapper.sharedStorageWrapper(true).consumeItemForKey(key, 1, new UnityEngine.Vector2());
                ((SCTrees)this.modelObject_).removeWitheredTree((UnityEngine.Vector2)this.transform.position);
                if (revivalModelByTreeObject != null && this.treeNotifier_ != null)
                    this.treeNotifier_ = null;
                // The model is removed from the grid controller and the farm manager only after
                // the model's own removeWitheredTree has run.
                SCGridController.sharedSCGridController().removeObject(this.modelObject_);
                SCGameState.sharedGameState(true).getFarmManager().removeObject(this.modelObject_, sc_kObjectType.sc_kObjectTypeTree);
                SCGameState.sharedGameState(true).resumePosting();
            }
            else
                this.displayTree(false);
        }
    }

    /// <summary>
    /// Plays animName on the prefab, creating the prefab first when asked. The UnityEngine.Object
    /// bool check also treats a destroyed component as missing.
    /// </summary>
    private void resetTreeState(string animName, bool createAnimation)
    {
        if (createAnimation && this.animatedTree_ == null)
            this.createTreeAnimation();
        if (!this.animatedTree_)
            return;
        this.animatedTree_.changeState(animName);
    }

    private void displayTree(bool scheduelLocalNotification)
    {
        string animationState = this.getAnimationState();
        this.resetTreeState(animationState, true);
        SCTrees modelObject = (SCTrees)this.modelObject_;
        // Step timing is worked out only for a growing tree when notification is requested.
        if (!scheduelLocalNotification || modelObject.getState() != sc_kTreeState.sc_kTreeStateGrowing)
            return;
        int totalStates = modelObject.getMetaModel().getTotalStates();
        // Growth is split into totalStates-1 equal steps. Example: growing time 600 with 4 states
        // gives stepTime 200, and 450 remaining gives 450 % 200 = 50 until the next step.
        int stepTime = modelObject.getMetaModel().getGrowingTime() / (totalStates - 1);
        int timeToNextStep = (int)(modelObject.getRemainingTime() % stepTime);
    }

    /// <summary>
    /// Puts the store key under tree_id and the buy price under coins_paid, or under gems_paid when
    /// gems are the buy currency. It returns the shop-tree event id for the caller to log with this
    /// map.
    /// </summary>
    private string populateLogInfoAngReturnBuyingEventKey(ELMap map)
    {
        SCObject modelObject = this.modelObject_;
        ELString treeId = new ELString(modelObject.getStoreKey());
        SCVGGridProduct vgObject = (SCVGGridProduct)modelObject.getVGObject();
        kGPremiumItemType buyCurrencyType = SCUtil.getBuyCurrencyType(vgObject);
        ELInt price = new ELInt(vgObject.getBuyBucketForCurrency((int)buyCurrencyType).getValue());
        string key = "coins_paid";
        if (buyCurrencyType == kGPremiumItemType.kItemGem)
            key = "gems_paid";
        map.setKeyValue(key, price);
        map.setKeyValue("tree_id", treeId);
        return Constants.ANALYTICS_LOG_EVID_SHOPTREE;
    }

    /// <summary>
    /// Moves the harvest time back by the remaining time from SCUtil.getRemainingTime; for example,
    /// 120 remaining turns harvest time 1000 into 880. It then records the model in the delta
    /// manager and refreshes the display.
    /// </summary>
    public override void speedUpCurrentProcess()
    {
        SCTrees modelObject = (SCTrees)this.modelObject_;
        int remainingTime = SCUtil.getRemainingTime(modelObject.getHarvestTime(), modelObject.getMetaModel().getGrowingTime());
        modelObject.setHarvestTime(modelObject.getHarvestTime() - remainingTime);
        SCDeltaManager.sharedDeltaManager(true).addObject(modelObject, this.getObjectType());
        this.cropTimer(0.0f);
    }

    /// <summary>
    /// Retries removal after the resource checker reports success; gemUsed is not read.
    /// </summary>
    public override void resourceNeededCallback(bool result, int gemUsed)
    {
        if (!result)
            return;
        this.removeWitheredTree();
    }

    /// <summary>
    /// Builds an eight-point outline from the world position, using the first two meta points as
    /// sizes rather than positions. Example: origin (0,0), first (20,30), second (10,40) give
    /// (0,0), (0,40), (-5,40), (-5,70), (-25,70), (-25,40), (10,40), (10,0).
    /// </summary>
    private void genratePolygon()
    {
        ELArray polyPoints = ((SCTrees)this.modelObject_).getMetaModel().getPolyPoints();
        UnityEngine.Vector2 position = (UnityEngine.Vector2)this.transform.position;
        float originX = position.x;
        float originY = position.y;
        SCPoint secondPoint = (SCPoint)polyPoints.getValueAtIndex(1);
        float secondX = secondPoint.x;
        float secondY = secondPoint.y;
        SCPoint firstPoint = (SCPoint)polyPoints.getValueAtIndex(0);
        float firstX = firstPoint.x;
        float firstY = firstPoint.y;
        SCPoint p1 = new SCPoint(originX, originY);
        SCPoint p2 = new SCPoint(originX, originY + secondY);
        SCPoint p3 = new SCPoint(originX - (firstX - secondX) / 2f, originY + secondY);
        SCPoint p4 = new SCPoint(originX - (firstX - secondX) / 2f, originY + secondY + firstY);
        SCPoint p5 = new SCPoint(originX - (3f * firstX - secondX) / 2f, originY + secondY + firstY);
        SCPoint p6 = new SCPoint(originX - (3f * firstX - secondX) / 2f, originY + secondY);
        SCPoint p7 = new SCPoint(originX + secondX, originY + secondY);
        SCPoint p8 = new SCPoint(originX + secondX, originY);
        ELArray outline = new ELArray();
        outline.addValue(p1);
        outline.addValue(p2);
        outline.addValue(p3);
        outline.addValue(p4);
        outline.addValue(p5);
        outline.addValue(p6);
        outline.addValue(p7);
        outline.addValue(p8);
        this.polygonShap_ = new SCPolygon(outline);
    }

    public SCPolygon getPolygonShap()
    {
        return this.polygonShap_;
    }

    /// <summary>
    /// The outline holds world coordinates, so it has to be rebuilt when the transform moves.
    /// </summary>
    private void adjustPolyShapes()
    {
        this.genratePolygon();
    }

    private void applyBubbleEffect(bool ignoreEffect)
    {
    }

    /// <summary>
    /// When visiting a neighbor whose tree needs help, the tree is revived through the revival
    /// manager and plays the tap animation. Otherwise a withered tree gets the bubble effect, and
    /// any other state plays "tap_" followed by its state animation. Every path returns true.
    /// </summary>
    public override bool handelClickOnObject()
    {
        sc_kGameMode gameMode = SCGameState.sharedGameState(true).getGameMode();
        SCTreeRevivalManager treeRevivalManager = SCGameState.sharedGameState(true).getTreeRevivalManager();
        if (gameMode == sc_kGameMode.sc_kGameModeVisitingNeighbor && this.doNeedHelpFromNeighbor())
        {
            treeRevivalManager.reviveNeighborTree((SCTrees)this.modelObject_);
            string animState = string.Format("tap_{0}", "tree1");
            this.resetTreeState(animState, true);
            // The watered bubble shows only while a notifier is held, and the notifier is then
            // cleared.
            if (this.treeNotifier_ != null)
            {
                SCMainController.sharedMainController(true).addBubbleLabel(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_MESSAGE_TREE_WATERED), (UnityEngine.Vector2)this.transform.position, 0.0f, 350f, false, new UnityEngine.Color(1f, 1f, 1f), true);
                this.treeNotifier_ = null;
            }
            return true;
        }
        this.updateRevivalStatusOnClick();
        string animationState = this.getAnimationState();
        if (animationState.CompareTo(Constants.WITHERED_ANIMATION) == 0)
        {
            this.applyBubbleEffect(false);
        }
        else
        {
            string animState = string.Format("tap_{0}", animationState);
            this.resetTreeState(animState, true);
        }
        return true;
    }

    public sc_kTreeState getCurrentState()
    {
        return this.currentState_;
    }

    private void updateRevivalStatusOnClick()
    {
        SCGameState.sharedGameState(true).getTreeRevivalManager().getTreeRevivalModelByTreeObject((SCTrees)this.modelObject_);
    }

    /// <summary>
    /// Stores the help status. The icon update runs at once only when the call is not going through
    /// the scheduler.
    /// </summary>
    private void updateHelpNotificationIConByScheduler(sc_kHelpType helpStatus, bool callThroughScheduler)
    {
        this.helpStatus_ = helpStatus;
        if (callThroughScheduler)
            return;
        this.updateHelpNotificationICon(0.0f);
    }

    private void updateHelpNotificationICon(float dt)
    {
        SCTrees modelObject = (SCTrees)this.modelObject_;
        SCTreeRevival revivalModelByTreeObject = SCGameState.sharedGameState(true).getTreeRevivalManager().getTreeRevivalModelByTreeObject(modelObject);
        if (revivalModelByTreeObject == null)
            return;
        this.updateNotification_ = false;
    }

    private bool doNeedHelpFromNeighbor()
    {
        return false;
    }

    private void SLSocialWrapperInstalledFriendsSuccess(string userdata, string fbMeData)
    {
    }

    private void socialProcessStarted()
    {
    }

    private void socialProcessEnded()
    {
    }

    private void onSocialProcessEnded()
    {
    }

    private void onFacebookConnectSuccess()
    {
    }

    private void onFacebookConnectFailed()
    {
    }
}
