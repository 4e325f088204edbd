/// <summary>
/// Describes a message shown to the player, built either from a parsed map or directly from text
/// for a local dialog. The map constructor reads text, localized dictionaries, schedule, targeting
/// limits, rewards, button labels and an action event, with defaults for missing keys. Title,
/// message and confirm label come from the dictionary entry for the user's language code when a
/// dictionary was supplied, and otherwise from the plain text. isPlatFormSupported checks an id
/// against the platform array.
/// </summary>
public class SCUserMessageMeta:ELObject
{
	string title_;
	string message_;
	string newItemId_;
	string imagePath_;
	string imageName_;
	string messageId_;
	int gemsAwardCount_;
	int minTargetLevel_;
	ELArray platForms;
	int appearanceCount_;
	float minTargetVersion_;
	float maxTargetVersion_;
	string decorationRewardId_;
	bool shouldShowCrossButton_;
	string cancelButtonLableText_;
	string confirmButtonLableText_;
	kUserMessageActionEvent actionButtonEvent_;
	long startTime_;
	long endTime_;
	ELMap titleMap_;
	ELMap messageMap_;
	ELMap confirmButtonLabelMap_;

	public SCUserMessageMeta(ELMap jsonMap)
	{
		// When these values are null, the getters fall back to plain text and isPlatFormSupported
		// returns false; a present value of another type makes the cast throw.
		platForms = (ELArray) jsonMap.getValueForKey("platform");
		title_=jsonMap.getStringValueForKey("title","");
		message_=jsonMap.getStringValueForKey("message","");
		titleMap_ = (ELMap) jsonMap.getValueForKey("title_dict");
		messageMap_ = (ELMap) jsonMap.getValueForKey("message_dict");
		startTime_=jsonMap.getLongLongValueForKey("start_time",0);
		endTime_=jsonMap.getLongLongValueForKey("end_time",0);
		messageId_=jsonMap.getStringValueForKey("message_id","");
		imageName_=jsonMap.getStringValueForKey("image_url","");
		minTargetLevel_=jsonMap.getIntValueForKey("min_level",0);
		newItemId_=jsonMap.getStringValueForKey("new_item_id","");
		gemsAwardCount_=jsonMap.getIntValueForKey("gems_awarded",0);
		appearanceCount_=jsonMap.getIntValueForKey("appearance_count",0);
		minTargetVersion_=jsonMap.getFloatValueForKey("min_target_version",0.0f);
		maxTargetVersion_=jsonMap.getFloatValueForKey("max_target_version",0.0f);
		confirmButtonLableText_=jsonMap.getStringValueForKey("button_text","");
		confirmButtonLabelMap_ =(ELMap)  jsonMap.getValueForKey("button_text_dict");
		decorationRewardId_=jsonMap.getStringValueForKey("decoration_award_id","");
		shouldShowCrossButton_=jsonMap.getBoolValueForKey("show_cross_button");
		// A missing action_button_event casts 0 to the enum.
		actionButtonEvent_=(kUserMessageActionEvent) jsonMap.getIntValueForKey("action_button_event",0);
		// imagePath_ starts equal to image_url; setImagePath can later replace it, while
		// getImageName keeps the original.
		setImagePath(imageName_);
	}

	public SCUserMessageMeta(string title,string message,string imagePath,string confirmButtonText,kUserMessageActionEvent actionEvent,string cancelBtnTxt="",bool showClose=false)
	{
		title_=title;
		message_=message;
		// This constructor leaves times, targeting and reward fields at their defaults of 0 or
		// null.
		imagePath_=imagePath;
		cancelButtonLableText_=cancelBtnTxt;
		actionButtonEvent_=actionEvent;
		confirmButtonLableText_=confirmButtonText;
		// Force-upgrade messages always show the cross button, whatever showClose is.
		shouldShowCrossButton_ = showClose||(actionEvent == kUserMessageActionEvent.kActionForceUpgrade);
		platForms = null;
		titleMap_ =null;
		messageMap_ = null;
		confirmButtonLabelMap_ = null;
	}

	public string getTitle()
	{
		if (titleMap_ == null)
		{
			return title_;
		}
		// A language missing from the dictionary gives an empty string, not the plain title.
		return titleMap_.getStringValueForKey(SCGameState.sharedGameState(true).getUser().getLanguageCode(),"");
	}
	
	public long getEndTime()
	{
		return endTime_;
	}
	
	public string getMessage()
	{
		if (messageMap_ == null)
		{
			return message_;
		}
		return messageMap_.getStringValueForKey(SCGameState.sharedGameState(true).getUser().getLanguageCode(),"");
	}
	
	public string getNewItemId()
	{
		return newItemId_;
	}
	
	public long getStartTime()
	{
		return startTime_;
	}

	public string getImagePath()
	{
		return imagePath_;
	}

	public string getImageName()
	{
		return imageName_;
	}
	
	public  string getCancelButtonText()
	{
		return cancelButtonLableText_;
	}
	
	public bool showCrossButton()
	{
		return shouldShowCrossButton_;
	}
	
	public int getMinTargetLevel()
	{
		return minTargetLevel_;
	}
	
	public int getAppearanceCount()
	{
		return appearanceCount_;
	}
	
	public int getAwardedGemsCount()
	{
		return gemsAwardCount_;
	}
	
	public string getUserMessageId()
	{
		return messageId_;
	}

	public float getMaxTargetVersion()
	{
		return maxTargetVersion_;
	}
	
	public float getMinTargetVersion()
	{
		return  minTargetVersion_;
	}
	
	public string getConfirmButtonText()
	{
		if (confirmButtonLabelMap_ == null)
		{
			return confirmButtonLableText_;
		}
		return confirmButtonLabelMap_.getStringValueForKey(SCGameState.sharedGameState(true).getUser().getLanguageCode(),"");
	}
	
	public string getRewardDecorationId()
	{
		return decorationRewardId_;
	}
	
	public kUserMessageActionEvent getActionButtonEvent()
	{
		return actionButtonEvent_;
	}
	
	public void setImagePath(string imagePath)
	{
		imagePath_=imagePath;
	}

	public ELArray getPlatForms()
	{
		return platForms;
	}

	public bool isPlatFormSupported(int platFormId)
	{
		if (platForms != null)
		{
			// Linear scan over the entries; with a null array, no platform is supported.
			for (int i=0; i < platForms.count(); i++)
			{
				if (platForms.getIntValueAtIndex(i, -1) == platFormId)
				{
					return true;
				}
			}
		}
		return false;
	}
}
