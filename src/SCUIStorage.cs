/*
 * Shows the storage buildings, barn and silo, with a pop-up bounce on tap that opens the matching
 * storage panel once it finishes; the tap itself only plays a sound.
 */
using UnityEngine;


public class SCUIStorage : SCUIObject
{
    Vector3 bubbleZoomScale;
    Vector3 bubbleNormalScale;

    /// <summary>
    /// Orientations 0 and 3 keep positive scales, and the others use mirrored x values.
    /// </summary>
    void Orientation()
    {
        int orientation = (int)modelObject_.getOrientation();
        if (orientation == 3 || orientation == 0)
        {
            bubbleZoomScale = new Vector3(1.1f, 1.1f, 1.1f);
            bubbleNormalScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        else
        {
            bubbleZoomScale = new Vector3(-1.1f, 1.1f, 1.1f);
            bubbleNormalScale = new Vector3(-1.0f, 1.0f, 1.0f);
        }
    }

    public override void applyBubbleEffect()
    {
        // Returns while any tween runs on this object, so repeated taps cannot stack bounces.
        if (LeanTween.isTweening(this.gameObject)) {
            return;
        }
        Orientation();
        isBubbleAnimRunning = true;
        // Moves up 50 units and pops the y scale to 1.1 over 0.4 s. Only the completion of the
        // scale tween opens the panel.
        LeanTween.moveY(this.gameObject, transform.position.y + 50, 0.4f).setEasePop();
        LeanTween.scaleY(this.gameObject, bubbleZoomScale.y, 0.4f).setEasePop().setOnComplete(() =>
        {
            bubbleEffectCallback();
        });
       
    }

    public override bool handelClickOnObject()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        return true;
    }

    /// <summary>
    /// Barn decorations open the barn panel and storage decorations open the silo panel; any other
    /// type opens nothing. The running flag is cleared in all three cases.
    /// </summary>
    void bubbleEffectCallback()
    {
        SCControlLayer bCon = SCControlLayer.sharedControlLayer();
        switch (this.getObjectType())
        {
            case sc_kObjectType.sc_kObjectTypeDecorationBarn:
                bCon.openStoragePanel(kGStorageType.kStorageBarn, false);
                break;

            case sc_kObjectType.sc_kObjectTypeDecorationStorage:
                bCon.openStoragePanel(kGStorageType.kStorageSilo, false);
                break;
            default:
                break;
        }
        isBubbleAnimRunning = false;
    }
}
