/*
 * Unity component that holds a list of help requests and starts or stops the game state's data
 * posting depending on whether a handler queue has entries. loadFromServer turns maps into
 * SCHelpModel items, and removeObject drops one by client id. updateHandlerQueue creates the queue
 * and then runs startRequestPostMechanism. askHelpSuccessCallback reads the queue's count, so
 * updateHandlerQueue must have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class SKAskHelpManager : MonoBehaviour
{
	private ELArray helpsArray_;

	private List<object> handlerQueue_;

	protected string message_;

	protected Vector2 position_;

	private void Start()
	{
		this.helpsArray_ = new ELArray();
		this.handlerQueue_ = null;
		// A position of (-1,-1) with an empty message means nothing is to be shown;
		// showErrorMessage tests for exactly these values.
		this.position_ = new Vector2(-1f, -1f);
		this.message_ = "";
	}

	private void Update()
	{
	}

	public bool loadFromServer(ELArray helpArray)
	{
		int num = helpArray.count();
		for (int i = 0; i < num; i++)
		{
			// Each entry is cast to ELMap. Entries that fail populate are dropped, and the method
			// returns true even if none loaded.
			ELMap aMap = (ELMap)helpArray.getValueAtIndex(i);
			SCHelpModel helpModel = new SCHelpModel();
			if (helpModel.populate(aMap))
			{
				this.addObject(helpModel);
			}
		}
		return true;
	}

	public void addObject(SCHelpModel helpModel)
	{
		if (this.helpsArray_ == null)
		{
			// Created lazily so that adding works even if Start has not run yet.
			this.helpsArray_ = new ELArray();
		}
		this.helpsArray_.addValue(helpModel);
	}

	public void releaseHelpItems()
	{
	}

	public void removeObject(SCHelpModel helpModel)
	{
		if (this.helpsArray_ == null || this.helpsArray_.count() == 0)
		{
			return;
		}
		int num = this.helpsArray_.count();
		int index = -1;
		for (int i = 0; i < num; i++)
		{
			// String == compares content. Only the first item with a matching client id is
			// removed, and later duplicates stay.
			if (((SCHelpModel)this.helpsArray_.getValueAtIndex(i)).getClientID() == helpModel.getClientID())
			{
				index = i;
				break;
			}
		}
		if (index >= 0)
		{
			this.helpsArray_.deleteValueAtIndex(index);
		}
	}

	public ELArray getHelpItems()
	{
		return this.helpsArray_;
	}

	public void updateHandlerQueue()
	{
		if (this.handlerQueue_ == null)
		{
			this.handlerQueue_ = new List<object>();
		}
		this.startRequestPostMechanism();
	}

	public void startRequestPostMechanism()
	{
		SCGameState scgameState = SCGameState.sharedGameState(true);
		// An empty or missing queue restarts posting, except while visiting a neighbour. A
		// non-empty queue stops posting, and the status is then only logged.
		if (this.handlerQueue_ == null || this.handlerQueue_.Count == 0)
		{
			if (scgameState.getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor)
			{
				return;
			}
			scgameState.startPostMechanism();
			return;
		}
		else
		{
			scgameState.stopPostMechanism();
			sc_kPostDataStatus postDataStatus = scgameState.getPostDataStatus();
			SC.Log("postSatatus : " + postDataStatus);
			if (postDataStatus == sc_kPostDataStatus.sc_kPostDataStatusCantPost)
			{
				return;
			}
			return;
		}
	}

	public void showErrorMessage(float dt)
	{
		// The bubble appears only with a non-empty message and both coordinates set; dt is not
		// used.
		if (this.message_ != "" && this.position_.x != -1f && this.position_.y != -1f)
		{
			SCMainController.sharedMainController(true).addBubbleLabel(this.message_, this.position_, 0f, 350f, false, Color.white, true);
		}
	}

	public void askHelpSuccessCallback(ELMap response, sc_kHelpRequestErrorCode status, int tag)
	{
		if (this.handlerQueue_.Count == 0)
		{
			this.startRequestPostMechanism();
			return;
		}
	}

	public void waitAndWatchForGamePostStatus(float dt)
	{
		SCGameState scgameState = SCGameState.sharedGameState(true);
		sc_kPostDataStatus postDataStatus = scgameState.getPostDataStatus();
		SC.Log("postSatatus :" + postDataStatus);
		// Post success is reported only once the status is neither CantPost nor InProgress.
		if (postDataStatus != sc_kPostDataStatus.sc_kPostDataStatusCantPost && postDataStatus != sc_kPostDataStatus.sc_kPostDataStatusInProgress)
		{
			this.gameStatePostSuccess();
		}
	}

	public void gameStatePostSuccess()
	{
	}
}
