/*
 * Shows a featured map building such as the home or the orders board, with an optional
 * notification icon and sun burst. Initialize sets up the inner sprites for the model's object
 * type. applyBubbleEffect plays a short scale pulse, and the end of the pulse reports back to the
 * main controller.
 */
using UnityEngine;

public class SCUIFeaturedItem : SCUIObject
{
    public SpriteRenderer notificationSprite;
    public GameObject sunBurst;
	private Vector3 bubbleZoomScale;

    void Start()
    {
        // applyBubbleEffect scales toward this vector, so the pulse depends on Start having run.
        bubbleZoomScale = new Vector3(1.1f, 1.1f, 1.1f);
    }

	private SCUIFeaturedItem(SCFeaturedItem model, Vector2 position)
	: base(model, position)
	{

        notificationSprite = null;

        this.createInnerSpritesAccordingToObjectType(model.getMetaModel().getType());
	}

	public override void Initialize(SCObject pModelObject, Vector2 position, int ZIndexOffset = 2500)
	{
		base.Initialize(pModelObject, position, ZIndexOffset);
		this.createInnerSpritesAccordingToObjectType(((SCFeaturedItem)pModelObject).getMetaModel().getType());
	}

    private void bubbleEffectCallback()
    {
        // For refreshing the observer cache
        SCMainController.sharedMainController().featureObjectsBubbleEffectCallback(getObjectType(), this);
    
        if(isBubbleAnimRunning)
            isBubbleAnimRunning = false;
    }

    private void createInnerSpritesAccordingToObjectType(sc_kObjectType objectType)
    {
        switch (objectType)
        {
            case sc_kObjectType.sc_kObjectTypeHome:
            {
                // The home icon is set up only when a notification sprite is assigned, and it
                // starts hidden along with the sun burst.
                if (notificationSprite != null)
                {
                    notificationSprite.sprite = SCUtil.LoadSprite("awardIcon");
                    notificationSprite.enabled = false;
                    sunBurst.SetActive(false);
                }
            }
            break;
			
			case sc_kObjectType.sc_kObjectTypeOrdersBoard:
			{
				this.isCcbi_ = true;
			}
			break;

            default:
                break;
        }
    }

    public override bool handelClickOnObject()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();

        return true;
    }

    public override void applyBubbleEffect()
	{
		isBubbleAnimRunning = true;
		// The pulse grows to 1.1 in 0.1 seconds, then shrinks back to unit scale in 0.1 seconds,
		// and bubbleEffectCallback runs only after the shrink ends.
		LeanTween.scale(gameObject, bubbleZoomScale, 0.1f).setOnComplete(() =>
		{                  
				LeanTween.scale(gameObject, Vector3.one, 0.1f).setOnComplete(() => 
			{              
				this.bubbleEffectCallback();
		});
		});                                      
		
		
    }

    public void updateSpriteTexture(string spriteImagePath)
    {
        this.sp_.sprite = SCUtil.LoadSprite(spriteImagePath);
    }

    public string populateLogInfoAngReturnBuyingEventKey(ELMap map)
    {
        return null;
    }

    public void showNotificationSprite(bool shouldShow, string spriteImagePath)
    {
        // Both notificationSprite and sunBurst must be assigned, since neither is checked for null
        // here.
        if (shouldShow)
        {
            notificationSprite.enabled = true;
            notificationSprite.sprite = SCUtil.LoadSprite(spriteImagePath);
            sunBurst.SetActive(true);
        }
        else
        {
            notificationSprite.enabled = false;
            sunBurst.SetActive(false);
        }
    }
}
