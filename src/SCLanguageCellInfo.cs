/// <summary>
/// Holds one language entry for the selection list: flag image path, display name, language code,
/// selection state and sort order.
/// </summary>
public class SCLanguageCellInfo : ELObject {
	bool isSelected;
	string imagePath;
	string languageName;
	string langCode_;
	int langOrder_;


	public SCLanguageCellInfo() {
		
	}
	public SCLanguageCellInfo(string path, string name, string langCode, bool isSel, int langOrder){
		this.imagePath = path;
		this.isSelected = isSel;
		this.languageName = name;
		this.langCode_ = langCode;
		this.langOrder_ = langOrder;
	}

	public string getImagePath()
	{
		return imagePath;

	}
	public string getLanguageName()
	{
		return languageName;
		
	}
	public bool isChecked()
	{
		return isSelected;
		
	}

	public string getLanguageCode()
	{
		return langCode_;
		
	}

	public int getLangOrder()
	{
		return langOrder_;
		
	}

	public void setImagePath(string path)
	{
		imagePath = path;
		
	}
	public void setLanguageName(string name)
	{
		languageName = name;
		
	}
	public void checked1(bool val)
	{
		isSelected = val;

	}

	public void setLanguageCode(string langCode)
	{
		langCode_ = langCode;
		
	}

	/// <summary>
	/// Casts anObj to this type, so any other ELObject type throws an invalid cast. Returns true
	/// when this order is at most the other's: orders 2 and 5 give true, 5 and 5 give true, and 5
	/// and 2 give false.
	/// </summary>
	public bool compare(ELObject anObj, bool isCaseSensitive, bool isDescending)
	{
		SCLanguageCellInfo other = (SCLanguageCellInfo) anObj;
		int langOrder = other.getLangOrder();
		return (langOrder_ <= langOrder);
	}

}
