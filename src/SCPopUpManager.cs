/*
 * Tracks shown popups in a stack and queued startup popups in a second container ordered by
 * priority. A showingPopUp flag is kept in step with the stack: after each push or removal,
 * setShowingStatusFlag recomputes it and passes it to the touch camera and the pan-zoom layer.
 * When the stack is empty, that hand-off is delayed by 0.5 seconds. removeCurrentPopUp takes the
 * popup off the stack at once but deactivates it only when its exit tween completes, while
 * removeAllPopUps and removeNextPopUp remove popups immediately.
 */
using BitBenderGames;
using UnityEngine;
public class SCPopUpManager
{
    private bool showingPopUp;
    private bool isShowingStartUpPopUp;
    public SCPopUpContainer popUpStack;
    private SCPopUpContainer popUpQueue;
    private int startUpPopUpCount;
    private SCBasePopUp currentStartUpPopUp;

    
    /// <summary>
    /// The flag changes at once; only the touch update is delayed 0.5 s when the stack is empty.
    /// setTouchStatus reads the flag when it finally runs, so a popup pushed in the meantime is
    /// taken into account.
    /// </summary>
    public void setShowingStatusFlag()
    {
        //workaround
        // sanity check
        if (popUpStack.getCount() == 0 || popUpStack.getHead() == null)
        {
            showingPopUp = false;
            LeanTween.delayedCall(0.5f, setTouchStatus);
        }
        else
        {
            showingPopUp = true;
            setTouchStatus();
        }      
    }

    public void setTouchStatus()
    {
        MobileTouchCamera.Instance.setDragMode(showingPopUp);
        CCLayerPanZoom.getSharedPanZoom().resetTouchState(showingPopUp);        
    }

    public SCPopUpManager()
    {     
        showingPopUp = false;
        startUpPopUpCount = 0;
        currentStartUpPopUp = null;
        isShowingStartUpPopUp = false;
        popUpStack = new SCPopUpContainer();
        popUpQueue = new SCPopUpContainer();
    }

    public void setIsShowingPopup(bool pValue)
    {
        showingPopUp = pValue;
    }

    /// <summary>
    /// Reads the flag, so it reflects the last setShowingStatusFlag or setIsShowingPopup call
    /// rather than the stack itself.
    /// </summary>
    public bool canAdd()
    {
        return (!showingPopUp);
    }

    /// <summary>
    /// Pops the top popup when its GUI object has been deactivated, keeping the stack in line with
    /// what is visible.
    /// </summary>
    public void CheckifPopUpisDisabled()
    {
        if(popUpStack.getCount() > 0)
        {
            bool IsPopUpActive = popUpStack.getHead().PopupGUI.gameObject.activeSelf;
            if(!IsPopUpActive)
            {
                removeCurrentPopUp();
            }
        }
    }

    /// <summary>
    /// Requires a non-empty stack, since the head is used directly.
    /// </summary>
    public bool canRemoveCurrentPopUp()
    {
        return popUpStack.getHead().canBeRemoved();
    }

    public void removeCurrentPopUp()
    {
        // sanity check        
        if (popUpStack.getCount() == 0 || popUpStack.getHead() == null)
        {
            setShowingStatusFlag();
            return;
        }

        // The popup leaves the stack now, but it is placed at the in position and tweened to the
        // out position over 0.2 s. It is hidden, and removePopUp runs, only in the completion
        // callback.
        SCBasePopUp currentPopUp = popUpStack.pop();

        //popUp position animation out, and remove from popUpStack after animation completion
        currentPopUp.PopupGUI.transform.position = SCMainController.sharedMainController(true).popupPositionIn.position;
        LeanTween.move(currentPopUp.PopupGUI, SCMainController.sharedMainController(true).popupPositionOut.position, 0.2f).setOnComplete(() =>
        {
           currentPopUp.PopupGUI.SetActive(false);
           currentPopUp.removePopUp();           
        });

        // When the FeedingPet preference is 1, every remaining popup is cleared without animation,
        // and the preference is reset to 0 and saved.
        if (PlayerPrefs.GetInt("FeedingPet") == 1)
        {
            while (popUpStack.getCount() > 0)
            {
                removeAllPopUps();
            }
            PlayerPrefs.SetInt("FeedingPet", 0);
            PlayerPrefs.Save();
        }

        setShowingStatusFlag();
    }

    private bool canRemoveCurrentStartUpPopUp()
    {
        return currentStartUpPopUp.canBeRemoved();
    }

    public bool shouldRemovePopUp()
    {
        return popUpStack.getCount() > 0;
    }

    public void removeAllPopUps()
    {
        // sanity check
        if (popUpStack.getCount() == 0 || popUpStack.getHead() == null)
        {
            setShowingStatusFlag();
            return;
        }

        // Unlike removeCurrentPopUp, pops and removes each popup with no animation.
        while (popUpStack.getCount() > 0)
        {
            SCBasePopUp currentPopUp = popUpStack.pop();
            currentPopUp.removePopUp();
        }

        setShowingStatusFlag();
    }

    public void removeNextPopUp()
    {
        // sanity check
        if (popUpStack.getCount() < 2)
        {
            setShowingStatusFlag();
            return;
        }
        else 
        {
            SCBasePopUp currentPopUp = popUpStack.popNextNode();
            currentPopUp.removePopUp();
            setShowingStatusFlag();
        }
    }

    public void addAndShowPopUp(SCBasePopUp object1)
    {      
        // Unity's object truth test skips null or destroyed popups. The popup is drawn last among
        // its siblings, pushed, and the flag is set before it animates in.
        if(object1)
        {
            object1.gameObject.transform.SetAsLastSibling();

            popUpStack.push(object1);
            setShowingStatusFlag();
            object1.PopupAnimation();

            // Hide attribute window
            SCMainController.sharedMainController(true).hideAttributeWindow();
        }       
    }

    private void showAdsPopUp()
    {

    }

    public void removeStartUpPopUp()
    {
        // Lowers the startup count, clears the startup flag and immediately shows the next queued
        // startup popup, if any.
        if (currentStartUpPopUp)
        {
            currentStartUpPopUp.removePopUp();
            startUpPopUpCount--;
            isShowingStartUpPopUp = false;
            showStartUpPopUpIfAvailable();
            setShowingStatusFlag();
        }
    }

    private bool shouldRemoveStartUpPopUp()
    {
        return (startUpPopUpCount > 0) && isShowingStartUpPopUp;
    }

    public void showStartUpPopUpIfAvailable()
    {
        // The next startup popup comes from the queue and becomes current. It is not pushed on the
        // popup stack, so the flag computed here depends on the stack alone.
        if (popUpQueue.getCount() > 0)
        {
            isShowingStartUpPopUp = true;
            currentStartUpPopUp = popUpQueue.deQueueObjectR();
            setShowingStatusFlag();

            // Hide attribute window
            SCMainController.sharedMainController(true).hideAttributeWindow();
        }
    }

    private void addStartUpPopUp(SCBasePopUp object1 , float popUpPriority)
    {
        // Counts and enqueues the popup by priority; it appears only when
        // showStartUpPopUpIfAvailable takes it from the queue.
        if(object1)
        {
            startUpPopUpCount++;
            popUpQueue.enQueueObject(object1, popUpPriority);
            setShowingStatusFlag();
        }
    }

    private int getshowingPopUpCount()
    {
        return startUpPopUpCount;
    }

    public bool isShowingStartupPopUp()
    {
        return isShowingStartUpPopUp;
    }
}
