/*
 * A draggable operation icon in the attribute window. Pointer down grabs it and claims the main
 * controller's selectedOperation_ slot, dragging moves it in world space and hit-tests the grid
 * under the finger, and pointer up frees the slot and resets its state. Subclasses act on grid
 * objects through the empty handleCollision, handleMultiCollision and handleTouchEnd hooks.
 * Initialize has to run first, because it wires the camera, the parent transform, the count label
 * and the lock image from the sibling SCOperationsReff. The item key drives both the stock count
 * label and which info box opens on grab.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SCOperation : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// An empty key means no item: updateItemCount then keeps the non-product flag and hides the
    /// count.
    /// </summary>
    private string itemkey_ = "";

    private Vector3 initialPos;

    private SCUIObject parent;

    /// <summary>
    /// Must be Ungrabbed for ccTouchBegan to grab; onPointerUp puts it back to Ungrabbed.
    /// </summary>
    public tagSpriteState m_state;

    [SerializeField]
    private Image countSprite;
    [SerializeField]
    private Text countLabel;

    /// <summary>
    /// The lock image from SCOperationsReff. setEnabled shows it when the operation is disabled and
    /// hides it when enabled.
    /// </summary>
    public Image thisImg;

    private SCOperationsReff sCOperationsReff;

    /// <summary>
    /// While true, it blocks scaling, dragging and grid hit-tests. Initialize clears it.
    /// </summary>
    protected bool shouldBePurchased;

    [HideInInspector]
    public SCUIObject collidedObject;

    /// <summary>
    /// Set by setEnabled(false) and by hideOperationSprite. Together with shouldBePurchased it
    /// gates every movement path.
    /// </summary>
    public bool stopOperationMovement = false;

    [HideInInspector]
    public kGOperationCollisionResult collisionResult_;

    [Header("Draging")]
	public BitBenderGames.MobileTouchCamera cam;

    public Transform parentTrans;


    /// <summary>
    /// countLabel is overwritten here from SCOperationsReff, but countSprite is not assigned. On a
    /// component added at runtime, countSprite therefore stays null and every countSprite branch is
    /// skipped.
    /// </summary>
    public void Initialize()
    {
        cam = BitBenderGames.MobileTouchCamera.Instance;
        parentTrans = SCAttributeWindow.Instance.SCOperationParent.transform;
        sCOperationsReff = GetComponent<SCOperationsReff>();
        countLabel = sCOperationsReff.countLabel;
        thisImg = sCOperationsReff.LockImage;
        countLabel.enabled = true;
        collidedObject = null;
        shouldBePurchased = false;
    }

    public string getKey()
    {
        return itemkey_;
    }

    public virtual bool shouldShowCount()
    {
        return true;
    }

    /// <summary>
    /// Shows stock minus consumed. Example: storage holds 5 of key "3_5_2" and getConsumedAxeCount
    /// returns 2, so the label reads "3". Only "3_5_2" and "3_5_1" subtract a consumed count; every
    /// other key shows the raw storage count.
    /// </summary>
    public void updateItemCount()

    {
        int stockCount = Constants.FLAG_COUNT_NON_PRODUCT_ITEM;
        int consumedCount = 0;
        if (!itemkey_.Equals(""))
        {
            if (itemkey_ == "3_5_2")
            {
                consumedCount = SCGameState.sharedGameState().getConsumedAxeCount();
            }
            else if (itemkey_ == "3_5_1")
            {
                consumedCount = SCGameState.sharedGameState().getConsumedDynamiteCount();
            }
            stockCount = SCCentralStorageWrapper.sharedStorageWrapper().getCountForKey(itemkey_);
        }
        // Reached with an empty key, or when storage itself reports the non-product flag. Either
        // way the count is hidden rather than showing a number.
        if (stockCount == Constants.FLAG_COUNT_NON_PRODUCT_ITEM)
        {
            if (countSprite != null)
            {
                countSprite.enabled = false;
            }

            countLabel.enabled = false;
			return;
        }


        if(countLabel != null)
        {
            countLabel.text = "" + (stockCount - consumedCount);
        }

    }

    /// <summary>
    /// Acts only while showResourceNeedOnCollide is true. ccTouchBegan clears that flag when stock
    /// remains, so with stock left a collision does not freeze the operation or close the window.
    /// </summary>
    public void hideOperationSprite()
    {
        if (SCMainController.sharedMainController().showResourceNeedOnCollide)
        {
            this.stopOperationMovement = true;
            SCMainController.sharedMainController().hideAttributeWindow();
        }
    }

    public void setKey(string key)
    {
        itemkey_ = key;
        updateItemCount();
    }

    private Vector3 getInitialPosition()
    {
        return this.initialPos;
    }

    /// <summary>
    /// Keeps the point for getInitialPosition and moves the transform there in the same step.
    /// </summary>
    public void initialPosition(Vector3 point)
    {
        this.initialPos = point;
        base.transform.position = point;
    }

    /// <summary>
    /// The flag is inverted: enabling hides the lock image and allows movement, while disabling
    /// shows the lock and blocks movement. The count is hidden only when disabling, and only if
    /// countSprite exists.
    /// </summary>
    public void setEnabled(bool shouldEnable)
    {
        thisImg.enabled = !shouldEnable;

        this.stopOperationMovement = !shouldEnable;

        if (!shouldEnable && countSprite != null)
        {
            countSprite.enabled = false;
            countLabel.enabled = false;
        }
    }

    public virtual bool MyccTouchBegan(PointerEventData eventData)
    {
        return this.ccTouchBegan(eventData.position);
    }

    /// <summary>
    /// The controller's selectedOperation_ works as a lock, so a second operation cannot be grabbed
    /// while one is held. Example: with stock 1 and consumed 1 the difference is 0,
    /// showResourceNeedOnCollide stays true, and a later hideOperationSprite will stop the
    /// operation.
    /// </summary>
    private bool ccTouchBegan(Vector3 touchPoint)
    {
        if (this.m_state != tagSpriteState.kSpriteStateUngrabbed)
        {
            return false;
        }

        if (SCMainController.sharedMainController().selectedOperation_)
        {
            return false;
        }

        SCMainController.sharedMainController().selectedOperation_ = this;

        this.m_state = tagSpriteState.kSpriteStateGrabbed;

        if (!stopOperationMovement && !shouldBePurchased)
        {
            this.thisImg.transform.localScale = Vector3.one;
        }

        int countForKey = SCCentralStorageWrapper.sharedStorageWrapper().getCountForKey(getKey());

        int consumedCount = 0;
		if (itemkey_ == "3_5_2")
		{
			consumedCount = SCGameState.sharedGameState().getConsumedAxeCount();
		}
		else if (itemkey_ == "3_5_1")
		{
			consumedCount = SCGameState.sharedGameState().getConsumedDynamiteCount();
		}

		if (countForKey - consumedCount > 0)
		{
            SCMainController.sharedMainController().showResourceNeedOnCollide = false;
		}

		// Two revival keys show a localized message and the pet key only plays a grab sound. Every
		// other key opens the descriptive box for itself.
		if (itemkey_.Equals("revival_request"))
		{
			string message = ELLocaleManager.EL_LOCAL_VALUE ("MAKE_REVIVAL_REQUEST");

            SCControlLayer.sharedControlLayer().showInformationBox(message, base.transform.position, kInformationView.kMessageView, 1);
		}
		else if (itemkey_.Equals("revival_announcement"))
		{
			string message = ELLocaleManager.EL_LOCAL_VALUE ("MAKE_REVIVAL_ANNOUNCEMENT");
            SCControlLayer.Instance.showInformationBox(message, base.transform.position, kInformationView.kMessageView, 1);
		}
        else if (itemkey_.Equals ("pets_fetch_key")) 
        {
            SoundManager.sharedSoundManager().playGrabEffect();
        }
		else {
            SCControlLayer.Instance.showInformationBox(itemkey_, base.transform.position, kInformationView.kDescriptiveView, 1);
		}
		return true;
    }

    /// <summary>
    /// A null hit leaves collidedObject unchanged. The nearby-window search is tried only when the
    /// selected object is a pet house. A new object fires handleCollision once, and staying on the
    /// same object fires handleMultiCollision on each move.
    /// </summary>
    public virtual void ccTouchMoved(Vector2 touchLoaction)
    {
        if(!stopOperationMovement && !shouldBePurchased)
        {
            SCMainController mainController = SCMainController.sharedMainController();

            GridPoint gridPointFromScreenPosition = SCSettings.GetGridPointFromScreenPosition(touchLoaction);

            SCUIObject touchedObject = mainController.getGridController().getUIObjectAtModelPoint(gridPointFromScreenPosition);

            if (!touchedObject && mainController.selectedObject_ && mainController.selectedObject_.getObjectType() == sc_kObjectType.sc_kObjectTypePetHouse)
            {
                touchedObject = mainController.getGridController().findObjectInGridTouchWindowNearModelPointAndTouchPoint(gridPointFromScreenPosition, touchLoaction);
            }

            if (touchedObject != null)
            {
                if (this.collidedObject != touchedObject)
                {
                    this.collidedObject = touchedObject;

                    this.handleCollision();
                }
                else
                {
                    this.handleMultiCollision(touchLoaction);
                }
            }
        }
    }

    public virtual void handleCollision()
    {
    }

    public virtual void handleTouchEnd(Vector2 pos)
    {
    }

    public virtual void handleMultiCollision(Vector2 touchLoaction)
    {
    }

	/// <summary>
	/// Starts the grab. The bool from MyccTouchBegan is discarded, so a refused grab has no further
	/// effect here.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData)
	{
		previousParent = this.transform.parent;
		this.MyccTouchBegan(eventData);

	}

    /// <summary>
    /// The selected slot is cleared before handleTouchEnd runs, while collidedObject is reset only
    /// after it, so an override still sees the last object hit. The scale reset undoes the 1.1 set
    /// in onBeginDrag.
    /// </summary>
    public virtual void onPointerUp(PointerEventData eventData)
    {
       SCMainController.sharedMainController().selectedOperation_ = null;
       this.handleTouchEnd(eventData.position);
       SCMainController.sharedMainController().showResourceNeedOnCollide = true;
       m_state = tagSpriteState.kSpriteStateUngrabbed;
       this.transform.localScale = new Vector3(1f, 1f, 1f);
       SCControlLayer.Instance.hideInformationBox();
       collidedObject = null;
    }
	public void OnPointerUp(PointerEventData eventData)
	{
        onPointerUp(eventData);
	}

    private Transform previousParent;

    /// <summary>
    /// Enlarges the icon by 10% on x and y while it is dragged.
    /// </summary>
    public virtual void onBeginDrag(PointerEventData eventData)
    {
        if (!stopOperationMovement && !shouldBePurchased)
        {
            transform.localScale = new Vector3(1.1f, 1.1f, 1f);
        }
    }

    /// <summary>
    /// The info box closes only when delta.x or delta.y is above 5, so only positive deltas close
    /// it. z is forced to 0 so the icon stays on the scene plane.
    /// </summary>
    public virtual void onDrag(PointerEventData eventData)
    {
        if (!stopOperationMovement && !shouldBePurchased)
        {
            cam.OnDragSceneObject();
            if (eventData.delta.x > 5f || eventData.delta.y > 5f)
            {
                SCControlLayer.Instance.hideInformationBox();
            }
            Vector3 worldPoint = BitBenderGames.MobileTouchCamera.Instance.main.ScreenToWorldPoint(eventData.position);
            transform.position = new Vector3(worldPoint.x, worldPoint.y, 0f);
            ccTouchMoved(eventData.position);
        }
    }

    /// <summary>
    /// Snaps the icon back to its cell origin and first sibling slot. During an active tutorial it
    /// removes the attribute window; otherwise it rebuilds it.
    /// </summary>
    public virtual void onEndDrag(PointerEventData eventData)
    {
        transform.SetAsFirstSibling();
        transform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        SCGameState gameState = SCGameState.sharedGameState();
        if (gameState.getTutorialManager().isTutorialActive())
        {
            SCMainController.sharedMainController().removeAttributeWindow(false);
        }
        else
        {
            SCMainController.sharedMainController().createAttributeWindow(Vector3.zero);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        onBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        onDrag(eventData); 
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        onEndDrag(eventData);
    }

    public bool isEnabled()
    {
        return (!this.stopOperationMovement && !this.shouldBePurchased);
    }

    /// <summary>
    /// GetComponentsInChildren includes this GameObject, so index 1 is the second Image found. With
    /// fewer than two images the indexer throws.
    /// </summary>
    public bool initWithImage(string name)
    {
        this.GetComponentsInChildren<Image>()[1].sprite = SCUtil.LoadSprite(name);
        this.m_state = tagSpriteState.kSpriteStateUngrabbed;

        this.addCountSprite();

        return true;
    }

    /// <summary>
    /// shouldShowCount is virtual, so subclasses decide visibility. Nothing changes when
    /// countSprite is null.
    /// </summary>
    private void addCountSprite()
    {
        bool showCount = this.shouldShowCount();
        if (this.countSprite != null)
        {
            countSprite.enabled = showCount;
            countLabel.enabled = showCount;
        }
    }
}
