/*
 * Handles a locked land expansion tile on the farm grid. A click checks, in order, whether the
 * expansion is offered at all, whether the user level is high enough, and whether the tile touches
 * unlocked land. If all three pass, it fills resourcesMap_ with the items the unlock costs and
 * opens the shared upgrade popup for it. removeExpansion later spends those items, removes the
 * stone border, counts a quest action, deletes the object through the delta manager and the main
 * controller, and clears the proposed object. Posting to game state is paused while these steps
 * run.
 */
using UnityEngine;
using System;


public class SCUIExpansion : SCUIObject
{
    private ELMap resourcesMap_;
    /// <summary>
    /// The unlock level read from metadata is compared with this value; -1 marks an expansion that
    /// cannot be unlocked yet.
    /// </summary>
    float EXPANSION_NOT_AVAILABLE_LEVEL = -1;
    
    public SCUIExpansion()
    {
        resourcesMap_ = null;
    }
    /// <summary>
    /// Draws the stone border as soon as the tile is built; removeStoneBorder takes it off again.
    /// </summary>
    public SCUIExpansion(SCExpansion expansion, Vector2 position, int ZIndexOffset)
        : base(expansion, position, ZIndexOffset)
    {
        SCExpansionBorderManager.sharedExpansionBorderManager().drawBorderAroundObject(this);
        resourcesMap_ = null;
    }

    /// <summary>
    /// Does nothing unless the user level allows the unlock and a click has already filled
    /// resourcesMap_. The early return comes before stopPosting, so posting is never left paused on
    /// that path.
    /// </summary>
    public void removeExpansion()
    {
        SCVGExpansionItem vgExpansionItem = ((SCExpansion)getobjectModel()).getMetaModel();

        if (getIsDeletable())
        {
            if (resourcesMap_ == null)
            {
                return;
            }

            ELArray allKeysArray = resourcesMap_.getAllKeysN();
            
            SCGameState.sharedGameState().stopPosting();

            int unitKeys = allKeysArray.count();
            for (int i = 0; i < unitKeys; i++ )
            {
                // Entries with an empty key and the "expansion_key" identifier are skipped, so
                // only cost entries are consumed. Each remaining key is consumed with its stored
                // quantity, or 0 if no quantity is stored.
                String key = allKeysArray.getStringValueAtIndex(i, "");
                if (key == "" || key.CompareTo("expansion_key") == 0)
                {
                    continue;
                }
                int value = resourcesMap_.getIntValueForKey(key, 0);
                SCCentralStorageWrapper.sharedStorageWrapper(true).consumeItemForKey(key, value, default(Vector2));
            }          
            removeStoneBorder();
            SCGameState.sharedGameState().getQuestManager().performQuestAction(sc_kQuestAction.sc_kQuestActionExpandFarm, Constants.KEY_COLLECT_ACTION, 1);
            SCDeltaManager.sharedDeltaManager().removeObject(getobjectModel(), getObjectType());

            SCMainController.sharedMainController().removeExpandadObject(this);
            SCMainController.sharedMainController().proposedObject_ = null;
            SCGameState.sharedGameState().resumePosting();
        }
    }

    /// <summary>
    /// Returns true on every path. The tap sound only plays for the three refusal cases; the popup
    /// path returns before reaching it. For example, with a required level of 10 and a user level
    /// of 8, the user gets the "unlock at level" bubble.
    /// </summary>
    public override bool handelClickOnObject()
    {
        SCVGExpansionItem vgExpansionObj = ((SCExpansion)getobjectModel()).getMetaModel();

        int levelReq = vgExpansionObj.getUnlockLevel();
        int userLevel = SCGameState.sharedGameState().getUser().getLevel();
        if (levelReq == EXPANSION_NOT_AVAILABLE_LEVEL)
        {
            String msg = ELLocaleManager.EL_LOCAL_VALUE_CHAR("MESSAGE_EXPANSION_COMING_SOON");
            SCMainController.sharedMainController().addBubbleLabel(msg, this.transform.position, 0, 350, false, default(Color), false);
        }

        else if (levelReq > userLevel)
        {
            String msg = ELLocaleManager.EL_LOCAL_VALUE_CHAR("UNLOCK_AT_LEVEL");
            SCMainController.sharedMainController().addBubbleLabel(msg, this.transform.position, 0, 350, false, default(Color), false);
        }
        else if (isConnectedWithFarm() == false)
        {
            String msg = ELLocaleManager.EL_LOCAL_VALUE_CHAR("EXPANSION_NOT_CONNECTED");
            SCMainController.sharedMainController().addBubbleLabel(msg, this.transform.position, 0, 350, false, default(Color), false);
        
        }else
        {
            // The map is created once and kept, and its entries are written again from metadata on
            // each click that passes the checks.
            if (resourcesMap_ == null)
            {
                resourcesMap_ = new ELMap();
            }

            ELArray unitInformation = vgExpansionObj.getUnlockInformation();

            int count = unitInformation.count();
            for (int i = 0; i < count; i++)
            {
                SCVGOperationInformation operInfo = (SCVGOperationInformation)unitInformation.getValueAtIndex(i);
                resourcesMap_.setKeyValue(operInfo.getKey(), new ELInt(operInfo.getQuantity()));
            }

            // Stored next to the costs so the popup can tell which expansion it belongs to;
            // removeExpansion skips this key.
            resourcesMap_.setKeyValue("expansion_key", new ELString(vgExpansionObj.getKey()));


            SCStorageUpgradePopUp popUp = SCStorageUpgradePopUp.instance.getInstance();
            popUp.updateUiForStorageType(this, resourcesMap_);
            // The popup is filled with data either way but is only shown when the popup manager
            // can accept another one.
            if (SCGameState.sharedGameState().getPopUpManager().canAdd())
            {
                SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(popUp);
            }
            return true;
        }
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        return true;
    }
    public override void resourceNeededCallback(bool result, int gemUsed)
    {
        SC.Log("Resource Needed CallBack SCUIExpansion");
    }

    public override bool getIsMovable()
    {
        return false;
    }
    /// <summary>
    /// Deletable means the unlock is allowed now. A required level of 5 with a user level of 5
    /// gives true, and a required level of -1 gives false whatever the user level.
    /// </summary>
    public override bool getIsDeletable()
    {
        SCVGExpansionItem vgExpansionObj = ((SCExpansion)getobjectModel()).getMetaModel();

        int levelReq = vgExpansionObj.getUnlockLevel();
        int userLevel = SCGameState.sharedGameState().getUser().getLevel();
        if ((levelReq != EXPANSION_NOT_AVAILABLE_LEVEL) && userLevel >= levelReq)
        {
            return true;
        }
        return false;
    }
    public override bool getIsRotatable()
    {
        return false;
    }

    public void removeStoneBorder()
    {
        SCExpansionBorderManager.sharedExpansionBorderManager().removeBordeFromObject(this);
    }

    public bool isConnectedWithFarm()
    {
        SCExtendedGridController extendedGrid = SCExtendedGridController.sharedSCExtendedGridController();
        return extendedGrid.isConnectedWithUnlockLand(this);
    }
}
