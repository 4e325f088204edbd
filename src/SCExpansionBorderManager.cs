/*
 * Creates and tracks border tiles drawn around an object's grid area, grouped by the object's
 * client id in one shared, lazily created instance. drawBorderAroundObject builds a model and UI
 * tile for each border cell, gives the tile a random image for its side, and registers it with the
 * shared grid controller. Removal looks up the list by client id, starts an explode animation on
 * each tile and drops the entry. removeAllBorders runs that removal for every tracked id.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCExpansionBorderManager : ELObject {
    /// <summary>
    /// Maps an object's client id to the border tiles drawn for it; there is one entry per object.
    /// </summary>
    private Dictionary<string, List<SCUIObject> >  bordersMap_;
    public  static  SCExpansionBorderManager    shared_instance;
    private SCExpansionBorderManager () {
        bordersMap_     = new Dictionary<string, List<SCUIObject> >();
    }

    public static SCExpansionBorderManager sharedExpansionBorderManager() {
        if (shared_instance == null) {
            shared_instance     = new SCExpansionBorderManager();
        }
        return shared_instance;
    }

    /// <summary>
    /// Worked example: location (10,20) with size 3x2 gives bottom tiles at y 21 for x 10 to 7, top
    /// tiles at y 19 for x 9 to 7, left tiles at x 7 for y 20 and 19, and right tiles at x 10 for y
    /// 20 and 19. That is 2*width + 2*height + 1 = 11 tiles.
    /// </summary>
    public void drawBorderAroundObject(SCUIObject uiObject) {

        if (uiObject == null) {
            return;
        }
        GridPoint   location        = uiObject.getObjectLocation();
        GridSize    objectSize      = uiObject.getObjectSize();
        List<SCUIObject>    borders = new List<SCUIObject>();

        // The <= gives the bottom row width + 1 tiles, one more than the top row.
        for (int index = 0; index <= objectSize.width; index++) {

            GridPoint   borderLocation          = new GridPoint(location.x - index, location.y + 1);
            SCExpansionBorder expBorderModel    = new SCExpansionBorder();
            expBorderModel.setLocation(borderLocation);
            SCUIExpansionBorder expBorderUI     = (SCUIExpansionBorder)SCUIObjectFactory.createUIObjectFromModelR(expBorderModel);
            expBorderUI.setRandomBorderImage(sc_kExpansionBorder.sc_kExpansionBorderBottom);
            expBorderUI.reOrder(6035);
            // Each tile is written into the shared grid controller's area grid at its own location
            // and size.
            SCGridController.sharedSCGridController().updateObjectAreaGrid(expBorderUI, expBorderUI.getObjectLocation(), expBorderUI.getObjectSize());
            borders.Add(expBorderUI);
        }

        for (int index = 0; index < objectSize.width; index++) {
            SCExpansionBorder expBorderModel    = new SCExpansionBorder();
            GridPoint   borderLocation          = new GridPoint(location.x - index - 1, location.y - objectSize.height + 1);
            expBorderModel.setLocation(borderLocation);

            SCUIExpansionBorder expBorderUI     = (SCUIExpansionBorder)SCUIObjectFactory.createUIObjectFromModelR(expBorderModel);
            expBorderUI.setRandomBorderImage(sc_kExpansionBorder.sc_kExpansionBorderTop);
            expBorderUI.reOrder(6035);
            SCGridController.sharedSCGridController().updateObjectAreaGrid(expBorderUI, expBorderUI.getObjectLocation(), expBorderUI.getObjectSize());
            borders.Add(expBorderUI);
        }

        for (int index = 0; index < objectSize.height; index++) {
            SCExpansionBorder expBorderModel    = new SCExpansionBorder();
            GridPoint   borderLocation          = new GridPoint(location.x - objectSize.width, location.y - index);
            expBorderModel.setLocation(borderLocation);

            SCUIExpansionBorder expBorderUI     = (SCUIExpansionBorder)SCUIObjectFactory.createUIObjectFromModelR(expBorderModel);
            expBorderUI.setRandomBorderImage(sc_kExpansionBorder.sc_kExpansionBorderLeft);
            expBorderUI.reOrder(6035);
            SCGridController.sharedSCGridController().updateObjectAreaGrid(expBorderUI, expBorderUI.getObjectLocation(), expBorderUI.getObjectSize());
            borders.Add(expBorderUI);
        }

        for (int index = 0; index < objectSize.height; index++) {
            SCExpansionBorder expBorderModel    = new SCExpansionBorder();
            GridPoint   borderLocation          = new GridPoint(location.x, location.y - index);
            expBorderModel.setLocation(borderLocation);

            SCUIExpansionBorder expBorderUI     = (SCUIExpansionBorder)SCUIObjectFactory.createUIObjectFromModelR(expBorderModel);
            expBorderUI.setRandomBorderImage(sc_kExpansionBorder.sc_kExpansionBorderRight);
            expBorderUI.reOrder(6035);
            SCGridController.sharedSCGridController().updateObjectAreaGrid(expBorderUI, expBorderUI.getObjectLocation(), expBorderUI.getObjectSize());
            borders.Add(expBorderUI);
        }

        string  cid = uiObject.getobjectModel().getClientId();
        // Dictionary.Add throws if this client id already has borders, so an object's borders must
        // be removed before they are drawn again.
        bordersMap_.Add(cid, borders);
    }

    public bool removeBordeFromObject(SCUIObject uiObject) {

        if (uiObject == null) {
            return false;
        }
        string cid  = uiObject.getobjectModel().getClientId();
        return removeBorderByCID(cid, uiObject.getObjectLocation(), uiObject.getObjectSize());
    }
    /// <summary>
    /// Returns false for a null or unknown id. Otherwise every tile gets the explode animation with
    /// the given location and size, and the id is removed, so a repeat call returns false.
    /// </summary>
    public bool removeBorderByCID(string cid, GridPoint expLoc, GridSize expSize) {
        List<SCUIObject>  borders = null;
        if (cid != null) {
            bordersMap_.TryGetValue(cid, out borders);
        }

        if (borders != null) {
            int count = borders.Count;

            for (int index = 0; index < count; index++) {
                SCUIExpansionBorder expBorder   = (SCUIExpansionBorder)borders[index];
                bool showAnimation              = false;

                showAnimation                   = true;
                if (expBorder != null) {
                    expBorder.addExplodAnimation(showAnimation, expLoc, expSize);
                }
            }
            bordersMap_.Remove(cid);

            return true;
        }
        return false;
    }

    public void removeAllBorders() {
        // Keys are copied first because removeBorderByCID removes dictionary entries, which would
        // break enumeration over the live key collection.
        List<string> keys   = new List<string>(bordersMap_.Keys);
        if (keys == null) {
            return;
        }
        int  count          = keys.Count;
        for (int index = 0; index < count; index++) {
            // No area is known here, so a zero location and zero size are passed to the animation.
            removeBorderByCID    (keys[index], new GridPoint(0, 0), new GridSize(0, 0));
        }
    }
}
