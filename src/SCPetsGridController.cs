/*
 * Keeps pets on a grid where several can share a cell. When a pet is placed on a cell the base
 * grid already holds, it goes into a side store instead of overwriting the cell; that store is
 * keyed by "x_y" and then by client id. Moves look in the side store first and then in the base
 * grid. Clearing a cell promotes one side-stored object into the base grid. Touch lookup scans a
 * 3x3 window of cells, orders hits by zIndex_, and weighs the best pet hit against the shared
 * SCGridController's answer by sprite sortingOrder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SCPetsGridController : SCGridController
{
	/// <summary>
	/// Created lazily by sharedSCPetsGridController; the constructor is private, so that accessor
	/// is the only way to get an instance.
	/// </summary>
	private static SCPetsGridController shared_instance;
	
	public static SCPetsGridController sharedSCPetsGridController()
	{
		if (shared_instance == null) {
			shared_instance = new SCPetsGridController();
		}
		return shared_instance;
	}

	private int SC_PET_TOUCH_WINDOW_HEIGHT = 1;
	private int SC_PET_TOUCH_WINDOW_WIDTH = 1;
    /// <summary>
    /// Outer key is the cell as "x_y", inner key is the model's client id. It stays null until the
    /// first store, and an inner dictionary stays in place after its last entry is removed.
    /// </summary>
    private Dictionary<string, Dictionary<string, SCUIObject>> alreadyStoredObjects_;

    private SCPetsGridController()
	{
        this.alreadyStoredObjects_ = null;
    }

    public void moveSCUIObjectInObjectAreaGrid(string objClientId, GridPoint fromLocation, GridPoint toLocation)
    {
        if (objClientId == "")
        {
            return;
        }

        if (fromLocation.x == toLocation.x && fromLocation.y == toLocation.y)
        {
            return;
        }

        // An object held in the side store is moved by dropping it from there and placing it at
        // the target, which leaves the base grid at fromLocation untouched.
        SCUIObject objectAtFromLocation = this.getAlreadyStoredObjectAtPoint(fromLocation, objClientId);
        if (objectAtFromLocation != null)
        {
            GridSize objSize = objectAtFromLocation.getObjectSize();
            this.updateAlreadyStoredObjects(objectAtFromLocation, false, fromLocation);
            this.updateObjectAreaGrid(objectAtFromLocation, new GridPoint(toLocation.x, toLocation.y), objSize);
        }
        else
        {
            // Otherwise the move acts on whatever the grid holds at fromLocation, found by cell
            // rather than by objClientId.
            SCUIObject basicObjectAtFromLocation = this.getUIObjectAtModelPoint(fromLocation);
            if (basicObjectAtFromLocation == null)
            {
                return;
            }

            GridSize basicObjSize = basicObjectAtFromLocation.getObjectSize();
            // Clearing through the override below lets a side-stored object at fromLocation be
            // promoted into the vacated base cell, sized with the moved object's size.
            this.updateObjectAreaGrid(null, new GridPoint(fromLocation.x, fromLocation.y), basicObjSize);
            this.updateObjectAreaGrid(basicObjectAtFromLocation, new GridPoint(toLocation.x, toLocation.y), basicObjSize);
        }
    }

    /// <summary>
    /// Routes grid writes. A null obj clears the cell. A non-null obj lands in the base grid only
    /// if the cell is free; otherwise it is parked in the side store at that point.
    /// </summary>
    private void updateObjectAreaGrid(SCUIObject obj, GridPoint point, GridSize size)
    {
        if (obj == null)
        {
            // The empty id picks whichever object the cell's inner dictionary enumerates first.
            SCUIObject alreadyStoredObjAtPoint = getAlreadyStoredObjectAtPoint(point, "");
            if (alreadyStoredObjAtPoint != null)
            {
                this.updateAlreadyStoredObjects(alreadyStoredObjAtPoint, false, point);
                // The cell is handed to the stored object, which leaves the side store, instead of
                // being emptied.
                base.updateObjectAreaGrid(alreadyStoredObjAtPoint, point, size);
            }
            else
            {
                base.updateObjectAreaGrid(obj, point, size);
            }
        }
        else
        {
            // No base-grid write happens here, so the object already in the cell keeps it.
            if (this.getUIObjectAtModelPoint(point) != null)
            {
                this.updateAlreadyStoredObjects(obj, true, point);
            }
            else
            {
                base.updateObjectAreaGrid(obj, point, size);
            }
        }
    }

    public SCUIObject findObjectInGridTouchWindowNearModelPointAndTouchPoint(GridPoint modelPoint, Vector2 pixelPoint)
    {
        // Null means no object sits in the 3x3 window, so the shared base controller answers
        // alone.
        List<SCUIObject> array = getSortedUIObjectsInGridTouchWindowNearModelPointR(modelPoint);
        if (array == null)
        {
            return SCGridController.sharedSCGridController().findObjectInGridTouchWindowNearModelPointAndTouchPoint(modelPoint, pixelPoint);
        }

        int arrayCount = array.Count;
        SCUIObject objectInGridTouchWindowNearModelPoint = null;
        SCUIObject touchedObj = null;
        for (int index = 0; index < arrayCount; index++)
        {
            objectInGridTouchWindowNearModelPoint = array[index];
            // The first match in descending zIndex_ order wins, so a higher pet takes the touch
            // over a lower one overlapping it.
            if (objectInGridTouchWindowNearModelPoint.isMyTouch(pixelPoint)
                || objectInGridTouchWindowNearModelPoint.isMyTouch(new Vector2(pixelPoint.x, pixelPoint.y + 25))) //Since animals might be overlapping to the lower tile occupied
			{
                touchedObj = objectInGridTouchWindowNearModelPoint;
                break;
            }
        }

        // The shared controller is asked even after a pet hit so that the two answers can be
        // compared.
        SCUIObject otherObj = SCGridController.sharedSCGridController().findObjectInGridTouchWindowNearModelPointAndTouchPoint(modelPoint, pixelPoint);

        // The other object wins when no pet was hit or when its sortingOrder is strictly higher;
        // equal orders keep the pet. The bool test on otherObj is Unity's object-existence check.
        if (touchedObj == null
            || (otherObj && otherObj.GetComponent<SpriteRenderer>().sortingOrder > touchedObj.GetComponent<SpriteRenderer>().sortingOrder))
        {
            return otherObj;
        }
        return touchedObj;
    }

    /// <summary>
    /// Scans offsets +1, 0 and -1 on each axis, so (5,5) visits (6,6), (6,5), (6,4), (5,6) and so
    /// on down to (4,4). Both window constants are 1, so their swapped use in the loop heads
    /// changes nothing. Returns null rather than an empty list when all nine cells are empty.
    /// </summary>
    private List<SCUIObject> getSortedUIObjectsInGridTouchWindowNearModelPointR(GridPoint modelPoint)
    {
        List<SCUIObject> array = null;
        for (int height = SC_PET_TOUCH_WINDOW_WIDTH; 
			height >= -1; 
			height-- )
		{
            for (int width = SC_PET_TOUCH_WINDOW_HEIGHT; 
				width >= -1; 
				width-- )
			{
                GridPoint index = new GridPoint(modelPoint.x + height, modelPoint.y + width);
                SCUIObject objectInGridTouchWindowNearModelPoint = null;
                objectInGridTouchWindowNearModelPoint 
					= getUIObjectAtModelPoint(index);
				if (objectInGridTouchWindowNearModelPoint)
				{
					if (array == null)
					{
						array = new List<SCUIObject>();
					}
					// An object covering several cells of the window is added only once.
					if (array.IndexOf(objectInGridTouchWindowNearModelPoint) == -1)
					{
						addObjectAccordingToZIndex(array, objectInGridTouchWindowNearModelPoint);
					}
				}
            }
        }
        return array;
    }

    /// <summary>
    /// Keeps the list in descending zIndex_ order by inserting before the first element whose
    /// zIndex_ is not greater. With values [9, 5, 2], a new 5 goes to index 1, ahead of the
    /// existing 5.
    /// </summary>
    private void addObjectAccordingToZIndex(List<SCUIObject> array, SCUIObject object1)
    {
        int num = array.Count;
        if (num == 0)
        {
            array.Add(object1);
        }
        else
        {
            int k = 0;
            for (; k < num; k++)
            {
                if (object1.zIndex_ >= array[k].zIndex_)
                {
                    break;
                }
            }
            array.Insert(k, object1);
        }
    }

    /// <summary>
    /// Returns null if the side store was never created, has no entry or an emptied one for the
    /// cell, or lacks objClientId. A cell (3,-2) is keyed "3_-2".
    /// </summary>
    private SCUIObject getAlreadyStoredObjectAtPoint(GridPoint modelPoint, string objClientId)
    {
        string pointStr = modelPoint.x + "_" + modelPoint.y;

        if (this.alreadyStoredObjects_ == null)
        {
            return null;
        }

        Dictionary<string, SCUIObject> uiObjectDict;

        if (this.alreadyStoredObjects_.TryGetValue(pointStr, out uiObjectDict) == false)
        {
            return null;
        }

        List<string> uiObjectKeyList = uiObjectDict.Keys.ToList();
        if (uiObjectKeyList == null || uiObjectKeyList.Count <= 0)
        {
            return null;
        }

        SCUIObject uiObject;

        if (objClientId == "")
        {
            string defaultObjClientId = uiObjectKeyList[0];
            if (defaultObjClientId == null)
            {
                return null;
            }
            objClientId = defaultObjClientId;
        }

        uiObjectDict.TryGetValue(objClientId, out uiObject);

        return uiObject;
    }

    /// <summary>
    /// Adds or removes obj under its model's client id at point, creating dictionaries lazily; a
    /// null obj is ignored.
    /// </summary>
    private void updateAlreadyStoredObjects(SCUIObject obj, bool isAddition, GridPoint point)
    {
        if (obj == null)
        {
            return;
        }

        if (this.alreadyStoredObjects_ == null)
        {
            this.alreadyStoredObjects_ = new Dictionary<string, Dictionary<string, SCUIObject>>();
        }

        string objClientId = obj.modelObject_.getClientId();
        string pointStr = point.x + "_" + point.y;

        Dictionary<string, SCUIObject> uiObjectDict;
        this.alreadyStoredObjects_.TryGetValue(pointStr, out uiObjectDict);

        if (isAddition)
        {
            if (uiObjectDict == null)
            {
                Dictionary<string, SCUIObject> newUIObjectDict = new Dictionary<string, SCUIObject>();
                newUIObjectDict.Add(objClientId, obj);
                this.alreadyStoredObjects_.Add(pointStr, newUIObjectDict);
            }
            else
            {
                // Dictionary.Add throws ArgumentException if this client id is already stored at
                // the same point.
                uiObjectDict.Add(objClientId, obj);
            }
        }
        else
        {
            if (uiObjectDict != null)
            {
                // Removal leaves the inner dictionary in place even when it becomes empty.
                uiObjectDict.Remove(objClientId);
            }
        }
    }
}
