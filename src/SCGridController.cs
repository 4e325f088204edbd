/*
 * Keeps an 85 by 71 grid of placed UI objects indexed [x,y], where each object fills the cells
 * from its anchor point back to anchor minus size plus one on each axis. Placement, moving and
 * removal write that footprint and mirror occupancy into GridManager tile status. Queries answer
 * which object sits at a cell, which free cells exist, whether an object may move to a point, and
 * which vacant neighbours a walker may step to. Touch lookups search a window around the touched
 * cell through SCExtendedGridController and keep the last touched cell and its outcome between
 * calls.
 */
using System;
using System.Collections.Generic;


using UnityEngine;
using UnityEngine.EventSystems;

public class SCGridController:ELObject
{
	/// <summary>
	/// Created on the first sharedSCGridController call and returned by every later call.
	/// </summary>
	static private SCGridController shared_instance;
		
	/// <summary>
	/// Touch search covers offsets -1 through these values, so a 6 by 6 block of cells.
	/// </summary>
	private int SC_TOUCH_WINDOW_HEIGHT = 4;
	private int SC_TOUCH_WINDOW_WIDTH = 4;	
	/// <summary>
	/// Fence search covers offsets -1 through +1 around a point, a 3 by 3 block.
	/// </summary>
	private int SC_FENSE_WINDOW_HEIGHT = 3;
	private int SC_FENSE_WINDOW_WIDTH = 3;
	
	/// <summary>
	/// The bounds 85 and 71 are repeated as literals in the bounds checks below, so a size change
	/// must touch all of them.
	/// </summary>
	public SCUIObject[,] objectGrid_ = new SCUIObject[85,71];
	
	/// <summary>
	/// Cell of the previous touch lookup and whether it found anything, used to return null at once
	/// when the same empty cell is touched again.
	/// </summary>
	private GridPoint lastModelPoint_ ;
	private bool lastModelPointResult_ ;
	
	
	
	
	/*
	 * Public Methods
	 */
	public static SCGridController sharedSCGridController()
	{
		if(shared_instance==null)
		{
			shared_instance = new SCGridController();
		}

		return shared_instance;
	}
	public SCGridController()
	{
		lastModelPointResult_ = false;
		// (-1,-1) lies outside the grid, so the first touch lookup never matches this cached
		// point.
		lastModelPoint_ = new GridPoint(-1,-1);
	}
	void initializeGridObjects()
	{
		int width = 85;
		int height = 71;
		
		for(int i = 0;i<width;i++)
		{
			for(int j = 0;j<height;j++)
			{
				objectGrid_[i,j] = null;
			}
		}
	}
	
	/// <summary>
	/// The object is found at fromLocation and its footprint is taken as anchored there. Clearing
	/// comes before writing, because when the old and new footprints overlap, clearing second would
	/// wipe the shared cells of the new placement.
	/// </summary>
	public void moveSCUIObjectInObjectAreaGrid(GridPoint fromLocation,GridPoint toLocation)
	{
		if(fromLocation.x==toLocation.x && fromLocation.y==toLocation.y)
			return;
		
		SCUIObject objectToMove = getUIObjectAtModelPoint(fromLocation);
		if(objectToMove==null)
			return;
		
		GridSize sizeOfObject = objectToMove.getObjectSize();
		
		updateObjectAreaGrid(null,new GridPoint(fromLocation.x,fromLocation.y),sizeOfObject);
	
		updateObjectAreaGrid(objectToMove,new GridPoint(toLocation.x,toLocation.y),sizeOfObject);	
	}
	
	/// <summary>
	/// Works from the model object's location and size. Every cell of the footprint is emptied, and
	/// any UI object found there is deselected if selected, has its coroutines stopped and is
	/// destroyed through the main controller. If either corner is off the grid, nothing is removed.
	/// </summary>
	public void removeObject(SCObject obj)
	{
		const int tileDimension = 1;
		GridPoint objLocation = obj.getLocation();
		GridSize objSize  = obj.getSize();
		// Example: location (10,8) and size 2x3 give limit (9,6), so cells x 9..10 and y 6..8 are
		// visited.
		GridPoint limitPoint = new GridPoint(objLocation.x - objSize.width + tileDimension ,objLocation.y - objSize.height + tileDimension);
		if(!SCSettings.isModelPointValid(limitPoint) || !SCSettings.isModelPointValid(objLocation))
			return;
		for(int i = objLocation.x ; i >= limitPoint.x ;i--)
		{
			for(int j = objLocation.y ; j >= limitPoint.y ; j--)
			{
				SCUIObject uiObj = objectGrid_[i,j];
				if(uiObj != null)
				{
					if(SCMainController.sharedMainController(true).selectedObject_ == uiObj)
						SCMainController.sharedMainController(true).selectedObject_ = null;
					uiObj.StopAllCoroutines();
					SCMainController.sharedMainController(true).Destroy1(uiObj.gameObject);
				}
				objectGrid_[i,j] = null;
			}
		}
	}
	
	/// <summary>
	/// Clears the given footprint only when obj is a pet, and then clears every cell in it whatever
	/// object it holds, freeing the matching GridManager tiles. The corners are not bounds-checked
	/// here.
	/// </summary>
	public void RemovePetPreviousLocation(SCUIObject obj,GridPoint point,GridSize size)
	{
		const int tileDimension = 1;
		GridPoint limitPoint = new GridPoint(point.x - size.width + tileDimension ,point.y - size.height + tileDimension);
		for(int i = point.x ; i >= limitPoint.x ;i--)
		{
			for(int j = point.y ; j >= limitPoint.y ; j--)
			{
				if(obj != null && obj.getObjectType() == sc_kObjectType.sc_kObjectTypePets)
				{
					objectGrid_[i,j] = null;
					GridManager.instance.SetTileStatus( i, j, false);
				}
				
			}
		}
	}	
	/// <summary>
	/// Writes obj into every footprint cell, or clears them when obj is null. Occupied cells are
	/// first marked free in GridManager and then marked taken again when obj is given, so any
	/// previous occupant is overwritten without a check.
	/// </summary>
	public void updateObjectAreaGrid(SCUIObject obj,GridPoint point,GridSize size)
	{
		const int tileDimension = 1;
		GridPoint limitPoint = new GridPoint(point.x - size.width + tileDimension ,point.y - size.height + tileDimension);
		// Both corners must be valid model points, or the grid is left untouched.
		if(!SCSettings.isModelPointValid(limitPoint) || !SCSettings.isModelPointValid(point))
			return;
		for(int i = point.x ; i >= limitPoint.x ;i--)
		{
			for(int j = point.y ; j >= limitPoint.y ; j--)
			{
				if(objectGrid_[i,j] != null)
				{
					GridManager.instance.SetTileStatus( i, j, false);

				}
				objectGrid_[i,j] = null;
				if(obj != null)
				{
					objectGrid_[i,j] = obj;
					GridManager.instance.SetTileStatus( i, j, true);
				}
				
			}
		}
	}
	
	/// <summary>
	/// Returns null for any point outside the 85 by 71 grid instead of indexing out of range.
	/// </summary>
	public SCUIObject getUIObjectAtModelPoint(GridPoint point)
	{		
		if(point.x < 0 || point.x >= 85 || point.y < 0 || point.y >= 71)
		{
			return null;
		}
		
		int x = point.x;
		int y = point.y;
		SCUIObject returnable = objectGrid_[x,y];
		
		return returnable;
		
	}
	
	/// <summary>
	/// Scans the grid column by column (x outer, y inner) and collects every empty cell that is not
	/// flagged in the expansion map (when ignoreExpansion is set) or in restrictedPoints. Both maps
	/// are keyed "x_y", for example "12_7". Without getRandom the first entry is returned, so the
	/// lowest x and then the lowest y wins.
	/// </summary>
	public GridPoint getAvailableModelPointInObjectAreaGrid(bool ignoreExpansion,bool getRandom,ELMap restrictedPoints)
	{
		ELMap expansionMap = null;
		if(ignoreExpansion)
		{
			expansionMap = SCExtendedGridController.sharedSCExtendedGridController().
										getExpansionAreaGridPointsMapR();
		}
		
		ELArray emptyModelPoints = new ELArray();
		for(int i = 0;i<85;i++)
		{
			for(int j = 0;j<71;j++)
			{
				bool isRestricted = false; 
				bool isRestricted2 = false; 
				if(objectGrid_[i,j] == null)
				{
					if(ignoreExpansion)
					{
						 string safeKey = i+"_"+j;
						isRestricted = expansionMap.getBoolValueForKey(safeKey);
					}
					if(restrictedPoints != null)
					{
					string safeKey2 = i+"_"+j;
						isRestricted2 = restrictedPoints.getBoolValueForKey(safeKey2);
					}
					if(!isRestricted && !isRestricted2)
					{
						ELMap modelPoint = new ELMap();
						modelPoint.setKeyValue("pos_x",new ELInt(i));
						modelPoint.setKeyValue("pos_y",new ELInt(j));
						emptyModelPoints.addValue(modelPoint);
					}
					
				}
			}
		}
		
		int index = 0;
		if(getRandom)
		{
			int max = emptyModelPoints.count() - 1;
			index = SCUtil.getRandomNumberInRange(0,max);
		}
		ELMap pointToReturn = (ELMap)emptyModelPoints.getValueAtIndex(index);
		int posX = pointToReturn.getIntValueForKey("pos_x");
		int posY = pointToReturn.getIntValueForKey("pos_y");
		GridPoint point = new GridPoint(posX,posY);
		return point;
		
	}
	
	/// <summary>
	/// An object may move to modelPoint when its whole footprint is on the grid, crosses no road
	/// path cell, overlaps no other object and, unless it is itself a pet, holds no pet. Cells it
	/// already occupies do not block it, so a move that overlaps its own old position is allowed.
	/// </summary>
	public bool isValidLocationToMove(GridPoint modelPoint,SCUIObject obj)
	{
		const int tileDimension = 1;
		GridSize objSize = obj.getObjectSize();
		GridPoint limitPoint = new GridPoint(modelPoint.x - objSize.width + tileDimension,modelPoint.y - objSize.height + tileDimension);
		if(!SCSettings.isModelPointValid(modelPoint) || !SCSettings.isModelPointValid(limitPoint))
			return false;
			
		for(int i = modelPoint.x ; i >= limitPoint.x ; i--)
		{ 
			for(int j = modelPoint.y; j >= limitPoint.y ; j--)
			{
				if(SCSettings.isModelPointOnRoadPath(new GridPoint(i,j)))
				{
					return false;
				}
				
				
				SCUIObject hitObject = objectGrid_[i,j];
				if(hitObject!= null && obj != hitObject)
				{
					return false;
				}
				
			}
		}
		
		if(PetExist(modelPoint, limitPoint, objSize,obj)){
			return false;
		}
		
		
		return true;
	}
	/// <summary>
	/// Pets skip this test, so one pet never blocks another here.
	/// </summary>
	public bool PetExist(GridPoint modelPoint, GridPoint limitPoint, GridSize size, SCUIObject obj)
	{
		if(obj.getObjectType()==sc_kObjectType.sc_kObjectTypePets)
		{
			return false;
		}
		
		for(int i = modelPoint.x ; i >= limitPoint.x ; i--)
		{ 
			for(int j = modelPoint.y; j >= limitPoint.y ; j--)
			{
				if(CheckPetPosition(new GridPoint(i,j)))
				{
					return true;
					
				}
				
			}		
		}
		return false;		
	
	}
	/// <summary>
	/// Looks up every SCUIPet in the scene on each call and compares model locations, so PetExist
	/// pays one scene search per footprint cell.
	/// </summary>
	public bool CheckPetPosition(GridPoint Obj)
	{
		SCUIPet[] SCUIPet_array = UnityEngine.Object.FindObjectsOfType<SCUIPet>();
	    int arrayLength = SCUIPet_array.Length;  
	    for (int i = 0; i < arrayLength; ++i)  
	    {  
	       if(SCUIPet_array[i].modelObject_.getLocation().x ==Obj.x && SCUIPet_array[i].modelObject_.getLocation().y ==Obj.y)
				  {
					return true;
				  }
	    
	    }  
		return false;
	}
	
	/* 
	 * INDEPEDENT METHODS
	 */
	
	public SCUIObject findObjectInGridTouchWindowNearModelPointAndTouchPoint(GridPoint modelPoint,Vector2 pixelPoint)
	{
		
		// Repeating a touch on the same cell whose last lookup found nothing returns null without
		// searching again.
		if(lastModelPointResult_==false && modelPoint.x == lastModelPoint_.x && modelPoint.y == lastModelPoint_.y)
		{
			return null;
		}
		lastModelPointResult_ = false;
		lastModelPoint_ = new GridPoint(modelPoint.x,modelPoint.y);
		SCUIObject returnable = null;
		
		// An expansion object at the touched cell wins outright. Any other object there still
		// marks the cell as a hit, so a repeat touch on it is searched again.
		returnable = SCExtendedGridController.sharedSCExtendedGridController(). 
					              getUIObjectAtModelPoint(modelPoint);
	    if(returnable)
	    {
			lastModelPointResult_ = true;
			if(returnable.getObjectType() == sc_kObjectType.sc_kObjectTypeExpansion)
				return returnable;
	    }
	
		List<SCUIObject> objectsInTouch = getSortedUIObjectsInGridTouchWindowNearModelPointR(modelPoint);
		if(objectsInTouch==null)
			return null;
		int count = objectsInTouch.Count;
		
		
		SCUIObject tempObject = null;
		SCUIObject ultimateObject = null;
			
		for(int i = 0;i<count;i++)
		{
			tempObject = objectsInTouch[i];
			// The touch test is tried at the point and again 25 pixels lower on y. The list is
			// sorted with the highest zIndex first, so the topmost object that accepts the touch
			// is chosen.
			if(tempObject.isMyTouch(pixelPoint) || (tempObject.isMyTouch(new Vector2(pixelPoint.x,pixelPoint.y - 25)))){
				ultimateObject = tempObject;
				break;
			}
		}
	
		if(ultimateObject!=null)
		{
		  lastModelPointResult_ = true;
		}
		return ultimateObject;
		
		
	}
	
	/// <summary>
	/// Collects each distinct object in the cells from modelPoint minus one up to modelPoint plus
	/// four on both axes. Returns null rather than an empty list when the window holds nothing.
	/// </summary>
	public List<SCUIObject> getSortedUIObjectsInGridTouchWindowNearModelPointR(GridPoint modelPoint)
	{
		List<SCUIObject> result = null;
		for(int i = SC_TOUCH_WINDOW_WIDTH;i >= -1;i--)
		{
			for(int j = SC_TOUCH_WINDOW_HEIGHT;j >= -1;j--)
			{
				GridPoint point = new GridPoint(modelPoint.x + i,modelPoint.y + j);
				SCUIObject objToAdd = null;
				
				objToAdd = SCExtendedGridController.sharedSCExtendedGridController().
								getUIObjectAtModelPoint(point);
				
				if(objToAdd)
				{
					if(result == null)
					{
						result = new List<SCUIObject>();
					}
					if(result.IndexOf(objToAdd) == -1)
						addObjectAccordingToZIndex(result,objToAdd);				
				}
				
			}		
		}
		
		return result;
	}
	
	
	
	/// <summary>
	/// Keeps the list in descending zIndex: the new object is inserted before the first entry whose
	/// zIndex is not greater than its own. Example: zIndexes [9,5,2] plus 5 give [9,5(new),5,2].
	/// </summary>
	void addObjectAccordingToZIndex(List<SCUIObject> array,SCUIObject object1)
	{
		int count = array.Count;
		if(count == 0)
		{
			array.Add(object1);
			return;
		}
		
		int i = 0;
		for(; i < count ; i++)
		{
			if (object1.zIndex_ >= array[i].zIndex_)
				break;
		}
		array.Insert(i,object1);
		
	}
	
	/// <summary>
	/// Looks at the 3 by 3 cells around modelPoint and keeps those whose cell index maps to a named
	/// fence position. The proposed object counts at its current location and is ignored at its
	/// stored grid location when those differ. A match must not be self, must not be deleted and
	/// must share storeKey. Returns null when nothing matches.
	/// </summary>
	public Dictionary<sc_kFencePosition,SCUIObject> findDecorationsForKeyInGridTouchWindowNearModelPointR(SCUIDecoration self,GridPoint modelPoint,string storeKey)
	{
		Dictionary<sc_kFencePosition,SCUIObject> result = null; 
		for(int i = 0;i < SC_FENSE_WINDOW_WIDTH;i++)
		{
			for(int j = 0;j < SC_FENSE_WINDOW_HEIGHT;j++)
			{
				sc_kFencePosition fencePosition = getFencePosition(i,j);
				if(fencePosition != sc_kFencePosition.sc_kFencePositionNone)
				{
					GridPoint point = new GridPoint((modelPoint.x + (i - 1 )),(modelPoint.y + (j - 1 )));
					SCUIObject objToAdd = null;
					SCUIObject proposedObject = SCMainController.sharedMainController(true).proposedObject_;
					if( proposedObject && (proposedObject.getCurrentLocation().x == point.x) && (proposedObject.getCurrentLocation().y == point.y))
					{
						objToAdd = proposedObject;
					}
					else
					{
						objToAdd = getUIObjectAtModelPoint(point);
						if(objToAdd && proposedObject == objToAdd)
						{
							if(proposedObject.getCurrentLocation().x != objToAdd.getObjectLocation().x || proposedObject.getCurrentLocation().y != objToAdd.getObjectLocation().y)
							{
								objToAdd =null;
							}
						}
					}
					if(objToAdd && objToAdd != self && !objToAdd.getIsDeleted() && objToAdd.getobjectModel().getStoreKey().Equals(storeKey))
					{
						
						if(result == null)
						{
							result = new Dictionary<sc_kFencePosition,SCUIObject>();
						}
						result.Add(fencePosition,objToAdd);
					}
				}				
			}		
		}
		
		return result;
	}
	
	sc_kFencePosition getFencePosition(int i ,int j)
	{
		// The cell index is j * 3 + i, from 0 at offset (-1,-1) to 8 at (+1,+1); only indexes
		// equal to one of the four named positions are kept.
		sc_kFencePosition result = (sc_kFencePosition)(j * SC_FENSE_WINDOW_WIDTH + i );
		switch(result)
		{
			case sc_kFencePosition.sc_kFencePositionTop:
				return sc_kFencePosition.sc_kFencePositionTop;
			case sc_kFencePosition.sc_kFencePositionLeft:
				return sc_kFencePosition.sc_kFencePositionLeft;
			case sc_kFencePosition.sc_kFencePositionRight:
				return sc_kFencePosition.sc_kFencePositionRight;
			case sc_kFencePosition.sc_kFencePositionBottom:
				return sc_kFencePosition.sc_kFencePositionBottom;
			default:
				return sc_kFencePosition.sc_kFencePositionNone;
		}
	}
	
	/// <summary>
	/// Answers whether a walker may use a cell. With ignoreGridObjects false, cells in the truck
	/// stop area are refused and patches, decorations and obstacles count as passable. With it
	/// true, only expansion objects block. Some building types are judged by their outline instead.
	/// </summary>
	public bool getIsValidAndEmptyPoint(GridPoint point,bool ignoreGridObjects = false)
	{
		if(point.x < 0 || point.x >= 85 || point.y < 0 || point.y >= 71)
			return false;
		
		bool isTruckAvailable = SCOrderTruck.sharedInstance().getIsTruckAvailable();
		
		if(!ignoreGridObjects && isTruckAvailable)
		{
			GridPoint stopPoint = SCOrderTruck.sharedInstance().getTruckStopPoint();
			// Example: stop point (20,10) blocks x 19 through 22 on row y 11 only.
			if(point.x > (stopPoint.x-2) && point.x < (stopPoint.x+3) && point.y > stopPoint.y && point.y < (stopPoint.y + 2)) {
				return false;
			}
			
		}
		int x = point.x;
		int y = point.y;
		SCUIObject obj = SCExtendedGridController.sharedSCExtendedGridController().getUIObjectAtModelPoint(new GridPoint(x,y));
		// For these building types the cell is usable only on the outline checked by
		// checkBoundaryWithObject, whatever ignoreGridObjects says.
		if(checkObjectTypeForBoundaryCheck(obj))
		{
			return checkBoundaryWithObject(obj,point);
		}
		if(!ignoreGridObjects)
		{
			return (obj == null || obj.getObjectType() == sc_kObjectType.sc_kObjectTypePatch  || obj.getObjectType() == sc_kObjectType.sc_kObjectTypeDecoration || obj.getObjectType() == sc_kObjectType.sc_kObjectTypeObstacle);
		}
		
		bool returnable = true;
		if(obj && obj.getObjectType() == sc_kObjectType.sc_kObjectTypeExpansion)
		{
			returnable = false;
		}
		
		return returnable;
		
	}
	
	bool checkObjectTypeForBoundaryCheck(SCUIObject obj)
	{
		if(obj)
		{
			if( obj.getObjectType() == sc_kObjectType.sc_kObjectTypeMaker || obj.getObjectType() == sc_kObjectType.sc_kObjectTypePetHouse ||
				obj.getObjectType() == sc_kObjectType.sc_kObjectTypeDecorationBarn || obj.getObjectType() == sc_kObjectType.sc_kObjectTypeDecorationStorage
	                || obj.getObjectType() == sc_kObjectType.sc_kObjectTypeRoadSideShop || obj.getObjectType() == sc_kObjectType.sc_kObjectTypeHome)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// True when the point lies on an edge of the rectangle from (loc.x - width, loc.y - height) to
	/// loc. Example: loc (10,8), size 2x3 accepts (10,6) and (8,7) but rejects (9,7), which is
	/// inside.
	/// </summary>
	bool checkBoundaryWithObject(SCUIObject obj,GridPoint point)
	{
		int x = point.x;
		int y = point.y;
		
		GridPoint objLoc = obj.getObjectLocation();
		GridSize objSize = obj.getObjectSize();
		bool returnbale = false;
		if(x == objLoc.x && y <= objLoc.y && y >= (objLoc.y - objSize.height))
		{
			returnbale = true;
		}
		else if(y == objLoc.y && x <= objLoc.x && x >= (objLoc.x - objSize.width))
		{
			returnbale = true;
		}
		else if(x == (objLoc.x - objSize.width) && y <= objLoc.y && y >= (objLoc.y - objSize.height))
		{
			returnbale = true;
		}
		else if(y == (objLoc.y - objSize.height) && x <= objLoc.x && x >= (objLoc.x - objSize.width))
		{
			returnbale = true;
		}
		return returnbale;
		

	}
	
	/// <summary>
	/// Orthogonal neighbours are tested first, then each diagonal only if
	/// canAddDiagonalPointBetweenPoints allows it, so the array order is top, left, right, bottom,
	/// then any diagonals. Each accepted point is added as an SCPoint.
	/// </summary>
	public ELArray getVacantNeighborPointsForR(GridPoint currentPoint,bool ignoreGridObjects)
	{
		  ELArray points = new ELArray();
		  
          GridPoint top = new GridPoint(currentPoint.x, currentPoint.y - 1);  
          GridPoint left = new GridPoint(currentPoint.x - 1, currentPoint.y);  
          GridPoint right = new GridPoint(currentPoint.x + 1, currentPoint.y);      
          GridPoint bottom = new GridPoint(currentPoint.x, currentPoint.y + 1);
		   
          GridPoint topLeft = new GridPoint(currentPoint.x - 1, currentPoint.y - 1);
          GridPoint topRight = new GridPoint(currentPoint.x + 1, currentPoint.y - 1);
          GridPoint bottomLeft = new GridPoint(currentPoint.x - 1, currentPoint.y + 1);
          GridPoint bottomRight = new GridPoint(currentPoint.x + 1, currentPoint.y +  1);
		  
		  addPointsToArray(points,top,ignoreGridObjects);
		  addPointsToArray(points,left,ignoreGridObjects);
		  addPointsToArray(points,right,ignoreGridObjects);
		  addPointsToArray(points,bottom,ignoreGridObjects);
		  
		  
		
		if (canAddDiagonalPointBetweenPoints(top, left, topLeft))
		{
			addPointsToArray(points, topLeft,ignoreGridObjects);
		}
		if (canAddDiagonalPointBetweenPoints(top, right, topRight))
		{
			addPointsToArray(points, topRight,ignoreGridObjects);
		}
		if (canAddDiagonalPointBetweenPoints(left, bottom, bottomLeft))
		{
			addPointsToArray(points, bottomLeft,ignoreGridObjects);
		}
		if (canAddDiagonalPointBetweenPoints(right, bottom, bottomRight))
		{
			addPointsToArray(points, bottomRight,ignoreGridObjects);
		}
		  
		 return points;
	}
	
	void addPointsToArray(ELArray array,GridPoint mPoint,bool ignoreGridObjects)
	{
		if (getIsValidAndEmptyPoint(mPoint,ignoreGridObjects))
		{
			SCPoint mTempPoint = new SCPoint(mPoint.x,mPoint.y);
			array.addValue(mTempPoint);
		}
	}
	
	/// <summary>
	/// Reads objectGrid_ directly, not the extended controller. An object that is not an obstacle
	/// counts as blocking. The diagonal is refused when its own cell blocks, or when one side
	/// blocks and the other is empty, or both sides block. One blocking side with an obstacle on
	/// the other does not refuse it.
	/// </summary>
	bool canAddDiagonalPointBetweenPoints(GridPoint objPoint1, GridPoint objPoint2,GridPoint addPoint)
	{
		if(!isPointInsideGridArea(addPoint) || !isPointInsideGridArea(objPoint1) || !isPointInsideGridArea(objPoint2) )
		{
			return false;
		}
		SCUIObject objAtPoint = objectGrid_[addPoint.x,addPoint.y];
		if(objAtPoint != null && !isIgnoredObjectType(objAtPoint))
		{
			return false;
		}
		SCUIObject objAt1 = objectGrid_[objPoint1.x,objPoint1.y];
		SCUIObject objAt2 = objectGrid_[objPoint2.x,objPoint2.y];
		bool blockDiagonal = true;
		if( (objAt1 != null && !isIgnoredObjectType(objAt1) && objAt2 == null) ||
			(objAt1 == null && objAt2 != null && !isIgnoredObjectType(objAt2)) ||
			(objAt1 != null && !isIgnoredObjectType(objAt1) && objAt2 != null && !isIgnoredObjectType(objAt2)) )
		{
			blockDiagonal = false;
		}
		return blockDiagonal;
	}
	
	bool isPointInsideGridArea(GridPoint point)
	{

		if(point.x < 0 || point.x >= 85 || point.y < 0 || point.y >= 71)
		{
			return false;
		}
		return true;
	}
	
	bool isIgnoredObjectType(SCUIObject obj)
	{
		return obj.getObjectType() == sc_kObjectType.sc_kObjectTypeObstacle ;
	}
}
