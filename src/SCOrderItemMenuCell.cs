using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

/// <summary>
/// An order menu cell: shows the rewards, completion tick and selection frame, and counts down to
/// the order's start from server time.
/// </summary>
public class SCOrderItemMenuCell : MonoBehaviour, IPointerDownHandler {

	/// <summary>
	/// Cells start out as deleted until startOrder is called.
	/// </summary>
	private bool isDeleted = true;
	public int cellTag;
	private long endTime;
	private long startTime, remainingTime;
	private bool isAnimating;
	private bool shouldSchedule;
	private bool isOrderCompleted;


	[SerializeField]
	private Image	page_;
	[SerializeField]
	private Image	xpIcon_;
	[SerializeField]
	private Text	xpsLabel_;
	[SerializeField]
	private Image	coinIcon_;
	[SerializeField]
	private Text	coinsLabel_;
	[SerializeField]
	private GameObject	parent_;
	[SerializeField]
	private Text	timeLeftLabel_;
	[SerializeField]
	private Image	orderItemBgFrame_;
	[SerializeField]
	private Image	orderCompleteTick_;
	[SerializeField]
	private Image	orderItemDisabledSprite_;	//disable when new order is ordered.


	void OnEnable(){
		// WaitForSeconds coroutines end when the object is disabled, so the countdown is restarted
		// when the cell is shown again.
		if(shouldSchedule)	{
			startScheduler();
		}
	}

	private Coroutine updateTimerUICorotine;

	void startScheduler()
	{
		// StartCoroutine fails on an inactive object; in that case OnEnable starts the countdown
		// later.
		if (this.gameObject.activeInHierarchy) 
		{
			if (updateTimerUICorotine != null) {
				StopCoroutine (updateTimerUICorotine);
			}
			updateTimerUICorotine = StartCoroutine (updateTimerUI (0.5f));
		}
	}

	void OnDisable(){
		// This stops a new enumerator rather than the running one, so it does not stop
		// updateTimerUICorotine.
		StopCoroutine (updateTimerUI (0.5f));
	}

	// To play animation.
	private void playAnimation(string pNmae){
	}

	/// <summary>
	/// Returns the Instance of Order Item Menu Cell -> equivalent is instanceWithFile e
	/// </summary>
	/// <returns>The instance.</returns>
	public SCOrderItemMenuCell getInstance(){
		return this;
	}

	/// <summary>
	/// Sets the state of new order being selected.
	/// </summary>
	/// <param name="isSelected">If set to <c>true</c> is selected.</param>
	/// <param name="isNewOrder">If set to <c>true</c> is new order.</param>
	public void setIsOrderSelected(bool isSelected, bool isNewOrder =false){

		if(isSelected){
			if(!isNewOrder){
				orderItemBgFrame_.transform.gameObject.SetActive(isSelected);
				// While an animation flag is set, a repeat selection only shows the frame. The
				// flag is never cleared in this class.
				if(isAnimating == true)
				{     
					return;
				}

				if(isSelected)
				{
    				playAnimation("pageClicked");
					isAnimating = true;
				}
			}else{
				playAnimation("newOrder");
				isAnimating = true;
			}
		}
		else{
			orderItemBgFrame_.transform.gameObject.SetActive(isSelected);
		}
	}

	/// <summary>
	/// Method to set coin count for order cell.
	/// </summary>
	/// <param name="count">Count.</param>
	public void setCoinsCount(int count){
		coinsLabel_.text = count.ToString ();
	}

	/// <summary>
	/// Sets the X ps count.
	/// </summary>
	/// <param name="count">Count.</param>
	public void setXPsCount(int count){
		xpsLabel_.text = count.ToString ();
	}

	/// <summary>
	/// Method called to identify whether order is deleted or not.
	/// </summary>
	/// <returns><c>true</c>, if is deleted was gotten, <c>false</c> otherwise.</returns>
	public bool getIsDeleted(){
		return isDeleted;
	}

	/// <summary>
	/// Method to set the state to specify whether order is completed or not.
	/// </summary>
	/// <param name="completed">If set to <c>true</c> completed.</param>
	public void setIsOrderCompleted(bool completed){
		isOrderCompleted = completed;
		orderCompleteTick_.transform.gameObject.SetActive (completed);
	}

	/// <summary>
	/// Method called to get whether order is completed or not.
	/// </summary>
	public bool getIsOrderCompleted(){
		return isOrderCompleted;
	}

	/// <summary>
	/// Method called to set the title.
	/// </summary>
	/// <param name="title">Title.</param>
	public void setOrderTitle(string title){
	}

	/// <summary>
	/// Method called to set tag(index) for the cell.
	/// </summary>
	/// <param name="t">T.</param>
	public void setTag(int t){
		cellTag = t;
	}

	/// <summary>
	/// Method to make order menu cell visible or not.
	/// </summary>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	public void setMenuItemVisible(bool visible){

		transform.gameObject.SetActive(visible);
	}

	/// <summary>
	/// Method called to delete order.
	/// </summary>
	public void deleteOrder(){

		orderItemDisabledSprite_.transform.gameObject.SetActive (true);
		orderItemDisabledSprite_.enabled = true;
		page_.GetComponent<Image>().enabled = false;
		timeLeftLabel_.transform.gameObject.SetActive(true);
		coinIcon_.enabled = false;
		xpIcon_.enabled = false;
		xpsLabel_.enabled = false;
		coinsLabel_.enabled = false;
		isDeleted = true;
		orderCompleteTick_.transform.gameObject.SetActive(false);
	}

	/**
     * Function called on start of the order.
     */
	public void startOrder(){
		orderItemDisabledSprite_.enabled = false;
		page_.enabled = true;
		timeLeftLabel_.transform.gameObject.SetActive(false);
		coinIcon_.enabled = true;
		xpIcon_.enabled = true;
		xpsLabel_.enabled = true;
		coinsLabel_.enabled = true;
		isDeleted = false;
	}

	/// <summary>
	/// Method called to start order from oreder-menu. Starts Count Down.
	/// </summary>
	/// <param name="time">Time.</param>
	public void startTimer(long time){

		endTime = time;
		startTime = VGGameLoader.sharedInstance ().getServerTime ();
		// The end time is in server-time units; remaining = end minus now, for example 1600 minus
		// 1000 gives 600.
		remainingTime = endTime - startTime;
		string timerStr = SCUtil.getDigitalFormattedTime (remainingTime);
		timeLeftLabel_.text = timerStr;
		shouldSchedule = true;
		startScheduler();
	}

	/// <summary>
	/// Coroutine updating the remaining time label until the order starts.
	/// </summary>
	/// <returns>The timer U.</returns>
	/// <param name="dt">Dt.</param>
	public IEnumerator updateTimerUI(float dt){
		SC.Log ("SCOrderItemMenuCell::updateTimerUI() called");
		do{
			startTime = VGGameLoader.sharedInstance ().getServerTime ();
			remainingTime = endTime - startTime;
			var tempStr = SCUtil.getDigitalFormattedTime (remainingTime);
			// An empty formatted string, at or below zero time, shows as "0 Sec".
			if (tempStr == "") {
				tempStr = "0 Sec";
			}
			timeLeftLabel_.text = tempStr;
			// The order starts on the tick that reaches zero or less, and the loop then ends, so
			// startOrder runs once per countdown.
			if (remainingTime <= 0) {
				startOrder ();
				SCOrdersPopup.sharedOrderPopup (false).refreshViews (cellTag);
			}
			yield return new WaitForSeconds (0.5f);
		}
		while (remainingTime > 0);
			}

	public void setTappedFalg(int pValue) {
		
		GetComponent<Animator>().SetBool("Tapped",(pValue == 1));
	}
	public void setAnimatorState(int state) {
		GetComponent<Animator>().SetInteger("orderShipped",state);
	}

	public void OnPointerDown(PointerEventData eventData){

		// The cell snaps to 90%, grows to 110%, then shrinks back to the scale it has when the
		// first tween ends, before the popup refreshes for this cell's tag.
		gameObject.transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
		LeanTween.scale (gameObject, Vector3.one + new Vector3 (0.1f, 0.1f, 0.1f), 0.1f).setOnComplete (()=>{
			LeanTween.scale(gameObject, transform.localScale - new Vector3 (0.1f, 0.1f, 0.1f), 0.1f);
		});
		SCOrdersPopup.sharedOrderPopup (false).refreshViews (cellTag);
		SoundManager.sharedSoundManager (true).playButtonTapMusic ();
	}
}
