/*
 * Updates the order board's page sprites from the orders map in the truck order manager.
 * scheduleRefresh starts a single polling coroutine, unless the game is in neighbor-visiting mode,
 * and that loop matches each order to a page by its position.
 */
using UnityEngine;
using System.Collections;

public class SCOrdersBoard : MonoBehaviour
{

	#region Public Vars
	#endregion

	#region Private Vars
	[SerializeField]
	private SpriteRenderer[] orderPages;
	[SerializeField]
	private Sprite orderPageCompleted;
	[SerializeField]
	private Sprite orderPageBlank;
	private Coroutine updateOrdersBoardCoroutine;
	#endregion

	void OnDisable()
	{
		StopCoroutine (updateOrdersBoard (1f));
	}

	/// <summary>
	/// The dt argument is not read. The loop waits a fixed one second between passes, or a single
	/// frame while the map is null.
	/// </summary>
	IEnumerator updateOrdersBoard (float dt) // Co routine for updating ORDERS BOARD
	{
		while (true) {
			ELMap ordersMap = SCGameState.sharedGameState (true).getTruckOrderManager ().getOrdersMap ();
			if (ordersMap == null) {
				yield return null;
				continue;
			}
			ELArray keys = ordersMap.getAllKeysN ();
			int count = (keys != null) ? keys.count () : 0;

			// With no orders, every page is hidden, and the loop then waits one frame plus the
			// usual second.
			if (count == 0) {
				for (int i = 0; i < orderPages.Length; i++) {
					orderPages [i].transform.gameObject.SetActive (false);
				}
				yield return null;
			} else {
				bool isDeleted = false;
				float lastOrderTime = 0.0f;
				for (int i = 0; i < count; i++)
				{
					string name = keys.getStringValueAtIndex (i, "");
					SCOrdersModel model =	 (SCOrdersModel)ordersMap.getValueForKey (name);
					bool deleted = model.getIsOrderDeleted ();
					bool isOrderCompleted = SCGameState.sharedGameState (true).getTruckOrderManager ().getIsOrderCompleted (model);

					// Positions are 1-based, so position 1 uses page element 0.
					SpriteRenderer page = orderPages[model.getPosition () -1];
					// A deleted order's page stays hidden, a pending order shows the blank sprite,
					// and a completed one is shown again with the completed sprite.
					page.transform.gameObject.SetActive (!deleted && !isOrderCompleted);

					if(!deleted && isOrderCompleted)
					{	
						page.sprite = orderPageCompleted;
						page.transform.gameObject.SetActive (!deleted && isOrderCompleted);
					}
					else
					{
						page.sprite = orderPageBlank;
					}

					if(!isDeleted && deleted)
					{
						isDeleted = deleted;
						lastOrderTime = model.getOrderRemainingTime();
					}
					if(deleted)
					{
						float oderTime = model.getOrderRemainingTime();
						lastOrderTime = (lastOrderTime > oderTime) ? oderTime : lastOrderTime;
					}
				}
			}
			keys = null;
			yield return new WaitForSeconds(1f);
		}
	}

	public Vector2 getOrderBoardPosition () //To get Order Board position
	{
		return new Vector2 (2f,3f);
	}

	public void scheduleRefresh(float refreshTime = 10f)
	{
		SCGameState gameState = SCGameState.sharedGameState (true);
		if (gameState.getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor) {
			return;
		}

		// Stopping the stored handle first keeps only one refresh loop running for this board.
		if(updateOrdersBoardCoroutine != null)
		{
			StopCoroutine (updateOrdersBoardCoroutine);
		}
		updateOrdersBoardCoroutine = StartCoroutine(updateOrdersBoard (refreshTime));
		gameState.getTutorialManager ().isDone (kTutorialStep.kTutorialSpeedUpBreadAction);
	}
}
