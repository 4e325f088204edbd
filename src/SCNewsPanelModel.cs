/*
 * Holds the text, image names and cell type for one news panel cell. A cell is either built
 * directly through the five-argument constructor or parsed by populate. populate reads the title
 * and description for the user's saved language and fixes the note cell type and main image.
 */
using UnityEngine;

public class SCNewsPanelModel : SCHackDetector
{
	string title_;
	string helpLbl_;
	string mainImgName_;
	string iconImgName_;
	kSCNewsCellType cellActionType_;
	
	public SCNewsPanelModel()
	{
	}
	
	public bool populate(ELMap pMap)
	{
		kVGLangugaeCode showLanguage = (kVGLangugaeCode)(ELUserDefaults.sharedInstance().getIntValue("currentLangCode",-1));		
		string appenLang = "_"+VGUtil.getLanguageStringFromCode(showLanguage);

		ELMap textMap = (ELMap)pMap.getValueForKey(Constants.KEY_TEXT_DESCRIPTION);
		// A missing or empty text map returns false with no field set.
		if(textMap!= null && textMap.count()>0)
		{
			// Each key is the base key plus "_" plus the language string for the saved
			// currentLangCode, so only that language's text is read; a missing key gives empty
			// text.
			helpLbl_ = textMap.getStringValueForKey(Constants.KEY_TEXT_DESCRIPTION+appenLang,"");
			title_ = textMap.getStringValueForKey("title"+appenLang,"");
		}
		else
			return false;
		
		cellActionType_ = kSCNewsCellType.kSCNewsCellNote;
		mainImgName_ = "anniversaryCell";
		iconImgName_ = "";
		
		return true;
	}
	
	public SCNewsPanelModel(string pTitle, string pDes,string pMainImg, kSCNewsCellType pCellType, string pIconImg)
	{
		title_ = pTitle;
		helpLbl_ = pDes;
		mainImgName_ = pMainImg;
		iconImgName_ = pIconImg;
		cellActionType_ = pCellType;
	}
	
	public string getTitle()
	{
		return title_;
	}
	
	public string getHelpingText()
	{
		return helpLbl_;
	}
	
	public string getMainImgName()
	{
		return mainImgName_;
	}
	
	public string getIconImgName()
	{
		return iconImgName_;
	}
	
	public kSCNewsCellType getCellType()
	{
		return cellActionType_;
	}
	
	
}
