/*
 * Holds a second object grid for expansion areas on top of the main grid controller, reached
 * through its own lazily created instance. Lookups and move checks consult this grid's inherited
 * objectGrid_ first, then defer to the shared main grid controller, so both grids must agree for a
 * move to pass. The other methods answer whether cells hold expansion objects: by listing the
 * occupied cells, by testing one point, or by testing whether any cell bordering an object is
 * free.
 */
using UnityEngine;

public class SCExtendedGridController : SCGridController{

    private static SCExtendedGridController  shared_instance;
    public static SCExtendedGridController sharedSCExtendedGridController() {
        if (shared_instance == null) {
            shared_instance = new SCExtendedGridController();
        }
        return shared_instance;
    }

    public SCExtendedGridController() {
    }

    public SCUIObject getUIObjectAtModelPoint(GridPoint point) {
        // Points outside 0..84 by 0..70 return null before the grid is indexed.
        if (point.x < 0 || point.x >= 85 || point.y < 0 || point.y >= 71) {
            return null;
        }
        int     x   = point.x;
        int     y   = point.y;

        SCUIObject ext_obj = objectGrid_[x, y];

        // An empty cell here falls back to the main grid's object at the same point.
        if (ext_obj == null) {
            return SCGridController.sharedSCGridController().getUIObjectAtModelPoint(point);
        }
        return ext_obj;
    }

    /// <summary>
    /// Checks the rectangle from modelPoint back to modelPoint - size + 1. For example, (10,8) with
    /// size 2x3 covers x 10 to 9 and y 8 to 6. Any road cell, or any cell held by another object,
    /// fails the check, and the main grid's own check has the final say.
    /// </summary>
    public bool isValidLocationToMove(GridPoint modelPoint,SCUIObject obj) {

        GridSize    size            = obj.getObjectSize();
        GridPoint   upperLeftPoint;
        int         addedSpaceAroundObject      = 1;

        upperLeftPoint                  = new GridPoint(modelPoint.x - size.width + addedSpaceAroundObject, modelPoint.y - size.height + addedSpaceAroundObject);

        if (!(SCSettings.isModelPointValid(modelPoint)) || !(SCSettings.isModelPointValid(upperLeftPoint))) {
            return false;
        }

        for (int x = modelPoint.x; x >= upperLeftPoint.x; x--) {
            for (int y = modelPoint.y; y >= upperLeftPoint.y; y--) {
                if (SCSettings.isModelPointOnRoadPath(new GridPoint(x, y))) {
                    return false;
                }
                SCUIObject  tempObject = objectGrid_[x, y];
                if (tempObject != null && obj != tempObject) {
                    return false;
                }
            }
        }
        return SCGridController.sharedSCGridController().isValidLocationToMove(modelPoint, obj);
    }

    /// <summary>
    /// Keys are "x_y" strings, such as "12_5", for every occupied cell, each mapped to true; empty
    /// cells get no key.
    /// </summary>
    public ELMap getExpansionAreaGridPointsMapR() {
        ELMap       gridPointMap    = new ELMap();
        for (int i = 0; i < 85; i++) {
            for (int j = 0; j < 71; j++) {
                if (objectGrid_[i, j] != null) {
                    string  point   = i + "_" + j;
                    gridPointMap.setKeyValue(point, new ELBool(true));
                }
            }
        }
        return gridPointMap;
    }

    /// <summary>
    /// Scans four strips just outside the object. The rows at y + 1 and y - height run for x from
    /// anchor.x down to anchor.x - width + 1. The columns at x + 1 and x - width run for y from
    /// anchor.y down to anchor.y - height + 1. The method returns true at the first cell with no
    /// object in this grid. Each strip ends early at an invalid or road cell, and the two columns
    /// also end at the border points SCSettings reports.
    /// </summary>
    public bool isConnectedWithUnlockLand (SCUIObject obj) {
        GridPoint   anchorPoint     = obj.getObjectLocation();
        int i,
        j;
        int         lockX, lockY;
        int         rowNum;
        int         columnNum;
        GridSize    objSize         = obj.getObjectSize();
        int         endRow;
        int         endColumn;
        int         addedPoints     = 1;
        // endRow holds the object's width and endColumn its height.
        endRow                      = objSize.width;
        endColumn                   = objSize.height;
        lockY                       = anchorPoint.y + addedPoints;
        lockX                       = anchorPoint.x - endRow + addedPoints;

        // Example: anchor (10,20) with size 3x2 scans rows 21 and 18 over x 10 to 8, then columns
        // 11 and 7 over y 20 to 19.
        for (i = anchorPoint.x; i >= lockX; i--) {
            GridPoint   pt          = new GridPoint(i, lockY);
            if (!SCSettings.isModelPointValid(pt) || SCSettings.isModelPointOnRoadPath(pt)) {
                break;
            }
            if (objectGrid_[i, lockY] == null) {
                return true;
            }
        }

        i                       = anchorPoint.x + addedPoints;
        lockY                   = anchorPoint.y - endColumn + addedPoints;
        for (j = anchorPoint.y; j >= lockY; j--) {
            GridPoint   pt      = new GridPoint(i, j);
            if (!SCSettings.isModelPointValid(pt) || SCSettings.isModelPointOnRoadPath(pt) || SCSettings.isTopBottomBorderPoint(pt)) {
                break;
            }

            if (objectGrid_[i, j] == null) {
                return true;
            }
        }

        rowNum                  = anchorPoint.y - endColumn;
        lockX                   = anchorPoint.x - endRow + addedPoints;
        for (i = anchorPoint.x; i >= lockX; i--) {
            GridPoint   pt      = new GridPoint(i, rowNum);
            if (!SCSettings.isModelPointValid(pt) || SCSettings.isModelPointOnRoadPath(pt)) {
                break;
            }
            if (objectGrid_[i, rowNum] == null) {
                return true;
            }
        }

        i                       = anchorPoint.x - endRow;
        lockY                   = anchorPoint.y - endColumn + addedPoints;

        for (j = anchorPoint.y; j >= lockY; j--) {
            GridPoint   pt      = new GridPoint(i, j);
            if (!SCSettings.isModelPointValid(pt) || SCSettings.isModelPointOnRoadPath(pt) || SCSettings.isTopBorderPoint(pt)) {
                break;
            }

            if (objectGrid_[i, j] == null) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True only for a valid, non-road point that holds an object in this grid.
    /// </summary>
    public bool isExpansionAreaOnGridPoint (GridPoint point) {
        if (!SCSettings.isModelPointValid(point) || SCSettings.isModelPointOnRoadPath(point)) {
            return false;
        }
        int     i           = point.x;
        int     j           = point.y;
        if (objectGrid_[i, j] != null) {
            return true;
        }
        return false;
    }
}
