/// <summary>
/// One tutorial step: the step after it, how many times its action must be repeated, the layer
/// that presents it (message layer, racoon or a visual pop-up), its message and its title.
/// </summary>
public class SCTutorialModel : ELObject
{
    private kTutorialStep tutorialId_;
    private kTutorialStep nextTutorialId_;
    private int tutorialRepeatationCount_;
    private string tutorialLayer_;
    private string messageString_;
    private string titleLable_;

    public SCTutorialModel(kTutorialStep tutorialId, kTutorialStep nextTutorialId, int repeatationCount, string tutorialLayer, string messageString, string titleLable)
    {
        tutorialId_ = tutorialId;
        nextTutorialId_ = nextTutorialId;
        tutorialRepeatationCount_ = repeatationCount;
        tutorialLayer_ = tutorialLayer;
        messageString_ = messageString;
        titleLable_ = titleLable;
    }

    /// <summary>
    /// kTutorialNone when the chain ends with this step.
    /// </summary>
    public kTutorialStep getNextTutorialId()
    {
        return nextTutorialId_;
    }

    public string getTitleLable()
    {
        return titleLable_;
    }

    public string getMessageString()
    {
        return messageString_;
    }

    /// <summary>
    /// 0 for a step that is done once it is confirmed.
    /// </summary>
    public int getTutorialRepeatationCount()
    {
        return tutorialRepeatationCount_;
    }
}
