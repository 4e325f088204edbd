/*
 * Drives the train engine sprite, its smoke and its animation loop. The first instance is the
 * shared one and caches its renderer, and later copies are destroyed. A stop request is kept in a
 * flag until the next cycle finishes, and a tap inside the engine sprite opens the train orders.
 */
using System;
using UnityEngine;

public class SCTrainEngine : MonoBehaviour
{
	private SpriteRenderer engineSp_;

	private SCUITrain delegate_;

	private bool playEngineStoppingAnim_;

	private static SCTrainEngine trainEngine_;

	public GameObject smoke;

	private void Awake()
	{
		// Only the instance that is kept caches its SpriteRenderer, which isMyTouch needs.
		if (trainEngine_ == null)
		{
			trainEngine_ = this;
			engineSp_ = GetComponent<SpriteRenderer>();
		}
		else if (trainEngine_ != this)
		{
			Destroy(gameObject);
		}
	}

	public static SCTrainEngine getInstance()
	{
		return trainEngine_;
	}

	public void setDelegate(SCUITrain pdelegate)
	{
		delegate_ = pdelegate;
	}

	public void playAnimation(string animName)
	{
	}

	public void completedAnimationSequenceNamed(string name)
	{
		// While the train moves, a requested stop takes effect only when a regular cycle ends, and
		// the flag is cleared so "Slow_End" plays once; any other end repeats the cycle. When not
		// moving, "Stop" plays.
		if (SCGameState.sharedGameState(true).getTrainOrdersManager().isTrainMoving())
		{
			string regularCycleAnimName = "Default Timeline";
			if (name == regularCycleAnimName && playEngineStoppingAnim_)
			{
				playEngineStoppingAnim_ = false;
				playAnimation("Slow_End");
			}
			else
			{
				playAnimation(regularCycleAnimName);
			}
		}
		else
		{
			playAnimation("Stop");
		}
	}

	/// <summary>
	/// Sets the flag that completedAnimationSequenceNamed reads at the end of the next regular
	/// cycle.
	/// </summary>
	public void playEngineStopAnim(float dt = 0f)
	{
		playEngineStoppingAnim_ = true;
	}

	public void applyStopEngineSmokeSettings()
	{
		smoke.SetActive(false);
	}

	public void applyMoveEngineSmokeSettings()
	{
		smoke.SetActive(true);
	}

	/// <summary>
	/// Returns true only when the tap hit the engine, after the train orders are shown.
	/// </summary>
	public bool handleSingleTouchEvent(GridPoint modelPoint, Vector2 touchLocation)
	{
		bool isTouchHandled = false;
		if (isMyTouch(touchLocation))
		{
			SCGameState.sharedGameState(true).getTrainOrdersManager().showTrainOrders(modelPoint);
			isTouchHandled = true;
		}
		return isTouchHandled;
	}

	public bool isMyTouch(Vector2 pixelPoint)
	{
		Vector3 worldPoint = Camera.main.ScreenToWorldPoint(pixelPoint);
		Vector2 location = new Vector3(worldPoint.x, worldPoint.y);
		Bounds bounds = engineSp_.bounds;
		return bounds.Contains(location);
	}

	public SpriteRenderer getEngineImage()
	{
		return engineSp_;
	}
}
