/*
 * Draws one side piece of the border around a locked expansion area and removes it when the area
 * opens. setRandomBorderImage records the side and loads its sprite. addExplodAnimation uses that
 * side to pick a grid point next to the piece. The piece then either fades and is destroyed half a
 * second later, or only has its sprite hidden. The unlock sound plays for the piece whose chosen
 * point matches the expanded location.
 */
using UnityEngine;
using System;
using System.Collections;

public class SCUIExpansionBorder : SCUIObject  {

	private int explodeCount_;
	private sc_kExpansionBorder borderType_;

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the index falls in 0 to 7.
    /// </summary>
    private int SC_TOTAL_BORDER_IMAGES = 8;

    public SCUIExpansionBorder()
    {
        explodeCount_ = 0;
        borderType_ = sc_kExpansionBorder.sc_kExpansionBorderBottom;
    }

	 public override bool getIsMovable() 
	{
		return false;
	}

    public override Vector2 getObjContentSize()
    {
        // Width is stretched by two thirds and height is unchanged: a sprite 3 units wide reports
        // about 5 units.
        var size = sp_.size;

        return new Vector2(size.x + size.x * 0.667f, size.y);
    }

	public void explodeAnimCallback(UnityEngine.UI.Image explode) {
	}

    public void addExplodAnimation(bool addFlag,GridPoint expLoc, GridSize expSize)
     {
         // Nothing happens while a restart is in progress, when the expansion location is the grid
         // origin, or when both expansion dimensions are zero.
         if (SCGameLoader.sharedSCGameLoader().getRestartInProgress() || 
             ((expLoc.x == 0 && expLoc.y == 0) || (expSize.width == 0 && expSize.height == 0))) {
             return;
         }


        GridPoint location = getObjectLocation();

        // Table view consistency check fix.
        if (addFlag) {
            int xAdj = 0;
            int yAdj = 0;
            bool isExpAreaForPoint = false;

            // Top and bottom both end on the row below, but top moves before testing while bottom
            // tests its own point first. Left tests its own point, and right tests the column to
            // its right.
            if (borderType_ == sc_kExpansionBorder.sc_kExpansionBorderTop) {
                xAdj = 96;
                yAdj = 32;
                location = new GridPoint(location.x, location.y - 1);
                isExpAreaForPoint = SCExtendedGridController.sharedSCExtendedGridController().isExpansionAreaOnGridPoint(location);
            } else if (borderType_ == sc_kExpansionBorder.sc_kExpansionBorderBottom) {
                xAdj = 96;
                yAdj = 32;
                isExpAreaForPoint = SCExtendedGridController.sharedSCExtendedGridController().isExpansionAreaOnGridPoint(location);
                location = new GridPoint(location.x, location.y - 1);
            } else if (borderType_ == sc_kExpansionBorder.sc_kExpansionBorderLeft) {
                xAdj = 64;
                isExpAreaForPoint = SCExtendedGridController.sharedSCExtendedGridController().isExpansionAreaOnGridPoint(location);
            } else if (borderType_ == sc_kExpansionBorder.sc_kExpansionBorderRight) {
                location = new GridPoint(location.x + 1, location.y);
                isExpAreaForPoint = SCExtendedGridController.sharedSCExtendedGridController().isExpansionAreaOnGridPoint(location);
            }

            // A point outside every expansion area takes the fade-and-destroy path; a point inside
            // one only has its sprite renderer disabled, and the object stays.
            if (!isExpAreaForPoint) {
                addDustParticlesOnGridPoint(location, xAdj, yAdj);
                LeanTween.alpha(gameObject, 0f, 1f);
                
            }
            else
            {
                sp_.enabled = false;
            }

            // The match uses the adjusted location, so for a bottom piece it is the row below that
            // must equal expLoc.
            if (location.x == expLoc.x && location.y == expLoc.y) {
                playSoundEffectAfterInitialDelay(0.5f);
            }
        }

      }

	public SCUIExpansionBorder(SCExpansionBorder model, Vector2 position): base(model,position)
	{
		explodeCount_ = 0;
		borderType_ = sc_kExpansionBorder.sc_kExpansionBorderBottom;
	}
	public void setRandomBorderImage(sc_kExpansionBorder borderSide) 
	{
		borderType_ = borderSide;

		int randomIndexForImage = UnityEngine.Random.Range(0,SC_TOTAL_BORDER_IMAGES);

        string frameName = "Border/border_sides";
        // Left and right sides load the plain border sprite, and top and bottom load the sides
        // sprite.
        if (borderSide == sc_kExpansionBorder.sc_kExpansionBorderLeft || borderSide == sc_kExpansionBorder.sc_kExpansionBorderRight)
        {
            frameName = "Border/border";
        }

        sp_.sprite = SCUtil.LoadSprite(frameName);
	}

	public sc_kExpansionBorder getExpansionBorderType() {
		return borderType_;
	}

    #region For Expansion Dust Effect

    // Coroutine to play the sfx after delay
	IEnumerator playSoundEffect(float delay) {

        yield return new WaitForSeconds(delay);

        SoundManager.sharedSoundManager().playExpansionUnlockEffect();

	}

	public void playSoundEffectAfterInitialDelay(float dt)
    {
        StartCoroutine(playSoundEffect(dt));
    }

	public void playDustEffectAfterInitialDelay(UnityEngine.UI.Image preConstCcb)
    {
		preConstCcb.enabled = true;
    }

	IEnumerator removeObject() {

        yield return new WaitForSeconds(0.5f);
        
        // Remove this border object
        Destroy(this.gameObject);

    }

    /**
    * Remove this border object after a short delay
    */
    public void addDustParticlesOnGridPoint(GridPoint point, int xAdj, int yAdj)
    {
        StartCoroutine(removeObject());
    }

    #endregion

}
