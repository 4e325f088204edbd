/*
 * Shows pointing arrows for tutorial steps. Every show call first hides the six arrows that
 * HidePopUp covers and then turns one on. ShowUIArrow picks a fixed arrow by container type.
 * ShowPopUp moves the UI or grid arrow to a position given by the caller, chosen by tutorial step.
 * Steps that only play a visual or note leave every arrow hidden. A static instance is kept for
 * other code to reach, and ChangePositionOfOrderBoardArrow swaps the order board arrow for its
 * truck variant.
 */
using UnityEngine;

public class SCTutorialArrow : MonoBehaviour
{
	[SerializeField]
	private GameObject Arrow_UI;

	[SerializeField]
	private GameObject Arrow_Grid;

	[SerializeField]
	private GameObject Arrow_OrderBoard;

	[SerializeField]
	private GameObject Arrow_OrderBoard_Truck;

	[SerializeField]
	private GameObject Arrow_AttributeWindow;

	[SerializeField]
	private GameObject Arrow_FinishNow;

	[SerializeField]
	private GameObject Arrow_MainContainer;

	/// <summary>
	/// Only the first instance to wake is stored; later ones leave it in place, and this class
	/// never clears it.
	/// </summary>
	public static SCTutorialArrow instance;

	private void Awake()
	{
		if (SCTutorialArrow.instance == null)
		{
			SCTutorialArrow.instance = this;
		}
	}

	/// <summary>
	/// HidePopUp does not touch the truck arrow, so once this turns it on it stays on through later
	/// show and hide calls.
	/// </summary>
	public void ChangePositionOfOrderBoardArrow()
	{
		this.Arrow_MainContainer.SetActive(false);
		this.Arrow_OrderBoard_Truck.SetActive(true);
		this.Arrow_OrderBoard.SetActive(false);
	}

	public void ShowUIArrow(kTutorialArrowContainerType step)
	{
		// Hiding first means a call with an unmatched container type leaves no arrow showing.
		this.HidePopUp();
		// The attribute window, finish-now, orders board and main scene containers each map to one
		// arrow. Any other container type returns with all arrows off.
		if (step == kTutorialArrowContainerType.kContainerAttributeWindow)
		{
			this.Arrow_AttributeWindow.SetActive(true);
			return;
		}
		if (step == kTutorialArrowContainerType.kContainerAttributeFinishNow)
		{
			this.Arrow_FinishNow.SetActive(true);
		}
        else if (step == kTutorialArrowContainerType.kContainerOrdersBoard)
        {
            this.Arrow_OrderBoard.SetActive(true);
        }
		else 
		{
			if (step != kTutorialArrowContainerType.kContainerMainScene)
			{
				return;
			}
			this.Arrow_MainContainer.SetActive(true);
		}
	}

    public void ShowPopUp(kTutorialStep step, Vector3 ArrowPosition)
	{
		// The position is used in world space, because it is assigned straight to
		// transform.position.
		this.HidePopUp();
		switch (step)
		{
            // Steps done in the world use the grid arrow. The chicken and bread maker purchase
            // steps use the UI arrow instead.
            case kTutorialStep.kTutorialCropsHarvestingAction:
                this.Arrow_Grid.transform.position = ArrowPosition;
                this.Arrow_Grid.SetActive(true);
                return;

            case kTutorialStep.kTutorialChickenPurchaseAction:
				this.Arrow_UI.transform.position = ArrowPosition;
				this.Arrow_UI.SetActive(true);
				return;

            case kTutorialStep.kTutorialChickenFeedAction:
                this.Arrow_Grid.transform.position = ArrowPosition;
                this.Arrow_Grid.SetActive(true);
                return;

            case kTutorialStep.kTutorialEggCollectAction:
            case kTutorialStep.kTutorialSpeedUpEggAction:
                this.Arrow_Grid.transform.position = ArrowPosition;
                this.Arrow_Grid.SetActive(true);
                return;

            case kTutorialStep.kTutorialSpeedUpMakerConsAction:
                this.Arrow_Grid.transform.position = ArrowPosition;
                this.Arrow_Grid.SetActive(true);
                return;

            case kTutorialStep.kTutorialRemoveCoverAction:
                this.Arrow_Grid.transform.position = ArrowPosition;
                this.Arrow_Grid.SetActive(true);
                return;

            case kTutorialStep.kTutorialBreadMakingAction:
                this.Arrow_Grid.transform.position = ArrowPosition;
                this.Arrow_Grid.SetActive(true);
                return;

            case kTutorialStep.kTutorialSpeedUpBreadAction:
                this.Arrow_Grid.transform.position = ArrowPosition;
                this.Arrow_Grid.SetActive(true);
                return;

            case kTutorialStep.kTutorialOrderBoardTapAction:
                this.Arrow_Grid.transform.position = ArrowPosition;
                this.Arrow_Grid.SetActive(true);
                return;

            case kTutorialStep.kTutorialBuyBreadMakerAction:
	 			this.Arrow_UI.transform.position = ArrowPosition;
				this.Arrow_UI.SetActive(true);
				return;

            case kTutorialStep.kTutorialTruckCollectAction:
                // Once the truck collection step is recorded as done, a later call for it shows
                // nothing.
                if (SCGameState.sharedGameState(true).getTutorialManager().isDone(kTutorialStep.kTutorialTruckCollectAction))
                {
                    break;
                }
                this.Arrow_Grid.transform.position = ArrowPosition;
                this.Arrow_Grid.SetActive(true);
                break;
            case kTutorialStep.kTutorialTruckReturnWaitAction:
                this.Arrow_Grid.transform.position = ArrowPosition;
                this.Arrow_Grid.SetActive(true);
                return;
            // Visual and note steps break out with every arrow already hidden, so they show no
            // arrow.
            case kTutorialStep.kTutorialChickenFeedVisual:
				break;
			case kTutorialStep.kTutorialEggCollectVisual:
				break;
			case kTutorialStep.kTutorialBreadMakingNote:
				break;
			case kTutorialStep.kTutorialBreadMakingVisual:
				break;
			case kTutorialStep.kTutorialTruckArrivalStart:
				break;
			case kTutorialStep.kTutorialTruckArrivalNote:
				break;
			case kTutorialStep.kTutorialOrderBoardInfoNote:
				break;
			case kTutorialStep.kTutorialOrderShipNote:
				break;
            // Any step not listed also ends with all arrows hidden.
            default:
                return;
		}
	}

	public void HidePopUp()
    {
		// Arrow_OrderBoard_Truck is left as it is.
		this.Arrow_UI.SetActive(false);
		this.Arrow_Grid.SetActive(false);
		this.Arrow_OrderBoard.SetActive(false);
		this.Arrow_MainContainer.SetActive(false);
		this.Arrow_AttributeWindow.SetActive(false);
		this.Arrow_FinishNow.SetActive(false);
	}

	public void clearResolutionScale()
	{
	}

	private void applyResolutionScale()
	{
	}

	public void setPositionByGridPoint(GridPoint coordinates)
	{
		// Passing the position through a Vector2 drops its z, so the arrow ends up at z = 0.
		Vector2 positionAtGridPoint = SCSettings.GetPositionAtGridPoint(coordinates);
		base.transform.position = positionAtGridPoint;
	}

	private void playAnimation(string animationSequenceName, float duration)
    {
    }

	private void completedAnimationSequenceNamed(char name)
	{
	}
}
