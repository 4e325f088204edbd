/*
 * Acts as a tappable scene object that opens the daily login spin popup. handleSingleTouchEvent
 * tests the touch against the object's 2D box collider; on a hit it plays the tap sound and shows
 * the spin if the popup manager can take another popup. UpdateDailyLoginText fills the description
 * with the localized free daily bonus message.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SCRacoon : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
{
	private GameObject contentNode;

	[SerializeField]
	private Text Description;

	private SCRacoon getInstance()
	{
		return null;
	}

	public void UpdateDailyLoginText()
	{
		Description.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.DAILY_BONUS_MESSAGE_FREE);
	}

	public bool handleSingleTouchEvent(GridPoint modelPoint, Vector2 touchLocation)
	{
		bool result = false;
		if (isMyTouch(touchLocation, false))
		{
			menuPressed();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// A disabled collider makes every touch miss. Otherwise the screen point is converted through
	/// the main camera, and only its x and y are tested against the collider's bounds.
	/// </summary>
	public bool isMyTouch(Vector2 pixelPoint, bool isLeaderBoard)
	{
		if (!GetComponent<BoxCollider2D>().enabled)
		{
			return false;
		}
		Vector3 worldPoint = Camera.main.ScreenToWorldPoint(pixelPoint);
		Vector2 point = new Vector2(worldPoint.x, worldPoint.y);
		return GetComponent<BoxCollider2D>().bounds.Contains(point);
	}

	private void setRotationY(float fRotationY)
	{
	}

	private void setPositionByGridPoint(GridPoint coordinates)
	{
	}

	private void menuPressed()
	{
		SoundManager.sharedSoundManager(true).playButtonTapMusic();
		SCPopUpManager popUpManager = SCGameState.sharedGameState(true).getPopUpManager();
		if (popUpManager.canAdd())
		{
			SCDailyLoginSpin dailyLoginSpin = SCDailyLoginSpin.getInstance(this);
			dailyLoginSpin.gameObject.SetActive(true);
			popUpManager.addAndShowPopUp(dailyLoginSpin);
		}
	}

	public void closeDailyLoginCB()
	{
	}

	private void visit()
	{
	}

	public void OnPointerDown(PointerEventData eventData)
	{
	}
}
