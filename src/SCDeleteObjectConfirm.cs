using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks before an object picked up for moving is deleted from the farm for good.
/// </summary>
public class SCDeleteObjectConfirm : SCBasePopUp
{
    public static SCDeleteObjectConfirm Instance;

    [SerializeField]
    private Image objectImage_;
    [SerializeField]
    private Text titleLabel_;
    [SerializeField]
    private Text descLabel_;
    [SerializeField]
    private Text deleteButtonLabel_;

    private SCUIObject object_;

    private void Awake()
    {
        // Only the first popup to wake becomes Instance; later ones leave it unchanged.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Fills the shared instance for the object; the description names the object's product.
    /// </summary>
    public static SCDeleteObjectConfirm getInstance(Sprite objectSprite, SCUIObject pObject)
    {
        Instance.object_ = pObject;
        Instance.objectImage_.sprite = objectSprite;
        Instance.titleLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("DELETE_OBJECT_TITLE");
        Instance.descLabel_.text = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("DELETE_OBJECT_DESC"), pObject.modelObject_.getVGObject().getName());
        Instance.deleteButtonLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("DELETE_OBJECT_BUTTON");
        return Instance;
    }

    /// <summary>
    /// Removes the object from the farm and the grid and queues its removal for saving; nothing is
    /// refunded.
    /// </summary>
    public void deleteButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();

        SCMainController mainController = SCMainController.sharedMainController(true);
        // The model is read before removal, since the removal destroys the object.
        SCObject model = object_.modelObject_;
        sc_kObjectType objectType = object_.getObjectType();
        if (mainController.removeObject(object_, sc_kRemoveOperationType.sc_kRemoveOperationTypeDelete))
        {
            SCDeltaManager.sharedDeltaManager().removeObject(model, objectType);
            if (mainController.proposedObject_ == object_)
            {
                mainController.proposedObject_ = null;
                // Picking the object up stopped posting; it is not put down again.
                SCGameState.sharedGameState(true).resumePosting();
            }
        }
        object_ = null;
    }

    /// <summary>
    /// Closing keeps the object picked up, as it was before the popup opened.
    /// </summary>
    public void crossButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playCancelEffect();
        SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
        object_ = null;
    }
}
