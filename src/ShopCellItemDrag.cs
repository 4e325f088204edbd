/*
 * Lets the player drag an item out of a shop cell onto the farm. A drag takes the cell chosen on
 * pointer down. Once the drag moves rightward fast enough while still over that cell's item image,
 * it asks the control layer to create the grid object at the pointer and switches the main
 * controller into object dragging mode. The created flag stops a second object from being made in
 * the same drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class ShopCellItemDrag : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler
{
    private bool created;

    public SCShopCell shopcell;

    public void OnBeginDrag(PointerEventData eventData)
    {
        this.created = false;
        // The cell is captured when the drag begins, so this relies on ShopCellItemSelect having
        // set selectedCell on pointer down.
        this.shopcell = SCShopScene.Instance.selectedCell;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (shopcell != null)
        {
            // Needs more than 7 pixels of rightward movement in this event and less than 5 upward;
            // any downward movement passes the y check.
            if ((double)eventData.delta.x > 7 && (double)eventData.delta.y < 5)
            {
                if (!this.created && RectTransformUtility.RectangleContainsScreenPoint(shopcell.itemImage.GetComponent<RectTransform>(),
                    eventData.position, eventData.pressEventCamera) && shopcell.isPurchasable())
                {
                    // In the decorations tab a regular decoration records its data index and a
                    // special one records -1; other purchases leave the index unchanged.
                    if (SCShopScene.Instance.selectedTab == kGShopsCategoryType.kGDecorationsShop && !shopcell.getSepecialDecorationFlag())
                    {
                        SCShopScene.Instance.lastPurchasedDecorationIndex = shopcell.dataIndex;
                    }
                    else if (shopcell.getSepecialDecorationFlag())
                    {
                        SCShopScene.Instance.lastPurchasedDecorationIndex = -1;
                    }
                    SCMainController.sharedMainController(true).isObjectDraggingMode_ = true;
                    SCControlLayer.sharedControlLayer(true).createGridObjectWithItemType(this.shopcell.currentItem, this.shopcell.currentItem.getType(), eventData.position);
                    this.created = true;
                    SoundManager.sharedSoundManager(true).playGrabEffect();
                    return;
                }
            }
        }

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Cleared so the next drag can create an object again.
        this.created = false;
        SCMainController mainController = SCMainController.sharedMainController(true);
        if (mainController.proposedObject_ != null && mainController.proposedObject_.getObjectTouchState() != sc_kObjectTouchState.sc_kObjectTouchStateSelect)
        {
            GridPoint gridPoint = SCSettings.GetGridPointFromScreenPosition(eventData.position);
            GridPoint offsetPoint = new GridPoint(gridPoint.x - 2, gridPoint.y - 2);
        }
    }
}
