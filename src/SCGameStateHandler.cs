/*
 * Saves the game state on a timer from a Unity component that registers itself as the static
 * instance in Awake. startPostMechanism starts a coroutine that calls postGameState at once and
 * then again after each configured interval. postGameState asks the delta manager for pending
 * changes and writes them as JSON to one of two files in the document directory, switching files
 * on each save. A save also shows the save indicator and starts EnableSaveButton, which restores
 * the save UI two seconds later and saves again if more changes have arrived. The force-post
 * methods store an optional delegate and then run the same postGameState path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 
using System.Threading;
using System.Security.Cryptography;

public class SCGameStateHandler : MonoBehaviour {

    public static SCGameStateHandler gameStateHanlder_ = null;

    int retryCount_;
    int refreshCount_;
    int networkTag_;

    private ELMap postData_;

    bool postInProgress_;
    bool deviceTimeChanged_;
    bool forcePostInProgress_;

    private Coroutine scheduler_;

    /// <summary>
    /// Registering here lets SCGameState route startPostMechanism and getPostDataStatus to this
    /// component. SaveButtonHandler must also be set here for postGameState to start
    /// EnableSaveButton.
    /// </summary>
    void Awake(){
        SaveButtonHandler = EnableSaveButton;
        gameStateHanlder_ = this;
    }

    public SCGameStateHandler() {
        Initialize();
    }

    public void Initialize() {
        scheduler_ = null;
        refreshCount_ = 0;
        postInProgress_ = false;
		isUpdateInappStatusCall_ = false;
        deviceTimeChanged_ = false; 
        forcePostInProgress_ = false;
    }

    public bool getPostInProgress() {
        return postInProgress_;
    }
   
    private bool turn = true;

    string path = "";

    /// <summary>
    /// The scheduler_ check means repeated calls start only one coroutine. The document path is
    /// captured here and used by every later write.
    /// </summary>
    public void startPostMechanism()
    {
        if (scheduler_ == null)
        {
            path = ELFileUtil.getDocumentDirectoryPath();
            SCGameConstants gameConstants = SCGameConstants.sharedGameConstants();
            scheduler_ = StartCoroutine(postGameStateSchedular(gameConstants.getDeltaPostInterval()));

        }
    }

    IEnumerator postGameStateSchedular(float dt) {
        while (true) {
            postGameState();
            yield return new WaitForSeconds(dt);
        }
    }

    /// <summary>
    /// Turns the save loading bar by -3 degrees about the z axis after each frame, until the
    /// coroutine is stopped.
    /// </summary>
    public IEnumerator rotateLoadingBar(){
        while (true)
        {
            yield return new WaitForEndOfFrame();
            SCControlLayer.sharedControlLayer().SaveButtonLoadingBar.gameObject.transform.Rotate(new Vector3(0, 0, -3));
    	}

    }

    public void ShowProgressBar(){
        SCControlLayer.sharedControlLayer().SaveButtonLoadingBar.SetActive(true);
        SCControlLayer.sharedControlLayer().SaveButton.interactable = false;
        SCControlLayer.sharedControlLayer().SaveIndicator.GetComponent<UnityEngine.UI.Image>().enabled = false;
    }

    /// <summary>
    /// Each early exit clears postInProgress_ again, so the flag only blocks calls that overlap a
    /// save in progress. While the fixing flag is set, the method returns in-progress without
    /// touching the flag or saving.
    /// </summary>
    public sc_kPostDataStatus postGameState() {
		if(SCGameState.sharedGameState().FixingState())
			return sc_kPostDataStatus.sc_kPostDataStatusInProgress;
        
        if(postInProgress_) {
            return sc_kPostDataStatus.sc_kPostDataStatusInProgress;
        } else {
            postInProgress_ = true;
        }

        
        if(SCGameState.sharedGameState().isPostingDisabled()) {
            postInProgress_ = false;
            return sc_kPostDataStatus.sc_kPostDataStatusCantPost;
        }
        
        // When no delta is available, normal mode counts the skipped rounds. Once refreshCount_
        // reaches the limit, this check stops blocking and the method fetches a delta anyway; with
        // a limit of 3, for example, the fourth round without a delta goes on to fetch one. Other
        // modes never raise the count, so they keep waiting for a delta.
        if(SCDeltaManager.sharedDeltaManager().isDeltaAvailable() == false && refreshCount_ < GConstants.kG_GAME_STATE_REFRESH_COUNT) {
            if(SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeNormal) {
                refreshCount_++;
            }
            postInProgress_ = false;
            return sc_kPostDataStatus.sc_kPostDataStatusDataNotAvailable;
        }

        postData_ = SCDeltaManager.sharedDeltaManager().getGameStateDeltaR();

        if(postData_ == null) {
            postInProgress_ = false;
            return sc_kPostDataStatus.sc_kPostDataStatusNone;
        }

        isUpdateInappStatusCall_ = false;
        retryCount_ = 0;

        // A fetched delta resets the counter, so the next series of rounds without a delta starts
        // counting from zero.
        refreshCount_ = 0;

        
        // Expects the delta to hold a data map with an achievements array. Each achievement that
        // has no time-slots array gets an empty one before the state is written.
        ELArray arrAch = (ELArray)((ELMap)(postData_.getValueForKey("data"))).getValueForKey(GConstants.kG_KEY_ACHIEVEMENTS);
        int achSize = arrAch.count();
        for(int i = 0;i < achSize;i++)
        {
            ELMap  itemAch = (ELMap)arrAch.getValueAtIndex(i);
            ELArray arrTimeSlot = (ELArray)itemAch.getValueForKey(GConstants.kG_KEY_TIME_SLOTS);
            if(arrTimeSlot == null)
            {
                ELArray arrSlot = new ELArray();
                itemAch.setKeyValue(GConstants.kG_KEY_TIME_SLOTS, arrSlot);
            }
        }
        SCControlLayer.sharedControlLayer().SaveIndicator.SetActive(true);
        if (SaveButtonHandler != null)
            StartCoroutine (EnableSaveButton ());

		// Alternates between the main file and the backup and records which was written last as 1
		// or 2 under CurrentGameState. The first save goes to SampleGameState.txt, the second to
		// SampleGameStateBackup.txt and the third back to the main file.
		if (turn) {
			ELFileUtil.writeStringToFile (ELJsonUtil.getStringFromMap (postData_), path + "/SampleGameState.txt");
			PlayerPrefs.SetInt ("CurrentGameState", 1);
			turn = false;
		} else {
			ELFileUtil.writeStringToFile (ELJsonUtil.getStringFromMap (postData_), path + "/SampleGameStateBackup.txt");
			PlayerPrefs.SetInt ("CurrentGameState", 2);
			turn = true;
		}
		PlayerPrefs.Save ();

        postInProgress_ = false;

        // Reports in-progress even though the write has already finished and the flag has been
        // cleared.
        return sc_kPostDataStatus.sc_kPostDataStatusInProgress;
    }
        
    /// <summary>
    /// Waits two seconds, restores the save button and indicator, and then saves again if changes
    /// arrived in the meantime. That save starts another of these coroutines, so the cycle repeats
    /// for as long as deltas keep coming.
    /// </summary>
    public IEnumerator EnableSaveButton(){
        yield return new WaitForSeconds(2.0f);
        SCControlLayer.sharedControlLayer().SaveButtonLoadingBar.SetActive(false);
        SCControlLayer.sharedControlLayer().SaveButton.interactable = true;
        SCControlLayer.sharedControlLayer().SaveIndicator.SetActive(false);
        SCControlLayer.sharedControlLayer().SaveIndicator.GetComponent<UnityEngine.UI.Image>().enabled = true;
        if(SCDeltaManager.sharedDeltaManager().isDeltaAvailable() == true) {  //  Post data again, if there is change.
            postGameState();
        }
    }

    /// <summary>
    /// Reports only the in-progress flag and the posting-disabled check, not whether a delta is
    /// available.
    /// </summary>
    public sc_kPostDataStatus getPostDataStatus() {
        if(postInProgress_) {
            return sc_kPostDataStatus.sc_kPostDataStatusInProgress;
        }
        if(SCGameState.sharedGameState().isPostingDisabled()) {
            return sc_kPostDataStatus.sc_kPostDataStatusCantPost;
        }
        return sc_kPostDataStatus.sc_kPostDataStatusNone;
    }

    /// <summary>
    /// A force post without a delegate is refused while another force post is flagged as in
    /// progress. A call that passes a delegate always goes through and replaces the stored
    /// delegate.
    /// </summary>
    public sc_kPostDataStatus forcePostGameState(SCGameStateDelegate delegate1 = null, bool stopScheduler = true) {
        if(forcePostInProgress_ && delegate1 == null) {
            return sc_kPostDataStatus.sc_kPostDataStatusInProgress;
        }

        forcePostInProgress_  = true;
        gameStateDelegate_ = delegate1;
        isUpdateInappStatusCall_ = false;
        return postGameState();
    }

	/// <summary>
	/// Works like forcePostGameState but also marks the call as updating in-app status.
	/// postGameState clears that mark once it has a delta to write.
	/// </summary>
	public sc_kPostDataStatus forcePostGameStateAndUpdateInappStatus(SCGameStateDelegate delegate1, bool stopScheduler = true) {
        if(forcePostInProgress_ && delegate1 == null) {
            return sc_kPostDataStatus.sc_kPostDataStatusInProgress;
        }
		
        forcePostInProgress_  = true;
        gameStateDelegate_ = delegate1;
        isUpdateInappStatusCall_ = true;
        return postGameState();
    }

  

    delegate IEnumerator CoroutineDelegate();
    private CoroutineDelegate SaveButtonHandler;
	private bool isUpdateInappStatusCall_ = false;
    private SCGameStateDelegate gameStateDelegate_;
    private Thread m_Thread;



}
