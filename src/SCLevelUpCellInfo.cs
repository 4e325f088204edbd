/// <summary>
/// One item of the level-up screen: how many more of it the new level allows, its name, its
/// picture, whether the level unlocks it for the first time, and its meta id.
/// </summary>
public class SCLevelUpCellInfo : ELObject
{
    private int count_;
    private string name_;
    private string filePath_;
    private bool isNewItem_;
    private string metaId_;

    public SCLevelUpCellInfo(int count, string name, string filePath, bool isNewItem, string metaId)
    {
        count_ = count;
        name_ = name;
        filePath_ = filePath;
        isNewItem_ = isNewItem;
        metaId_ = metaId;
    }

    public int getCount()
    {
        return count_;
    }

    public string getName()
    {
        return name_;
    }

    public string getFilePath()
    {
        return filePath_;
    }

    public bool getIsNewItem()
    {
        return isNewItem_;
    }

    public string getMetaId()
    {
        return metaId_;
    }
}
