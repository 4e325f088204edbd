/*
 * Compares a given hash with a stored code and quits the application when they differ, but only
 * once a code has been set. The value -1 means no code, so every check passes until setUniqueCode
 * runs. Pressing any dialog button also quits.
 */
using UnityEngine;

[ELCSExportClass]
[ELCSExportClassFuncs(IncludeParentClassFuncs = false)]
public class SCHackDetector : ELObject,ELDialogDelegate
{
    private int uniqueCode_;
    ELDialogView dialogAlert_ ;


    public SCHackDetector()
    {
        uniqueCode_ = -1;
        dialogAlert_ = null;
    }
    
	public const int TOP_LAYER_Z_INDEX = 10010;

    public void verifyHack(int hashCode)
    {
        if (uniqueCode_ != -1 && uniqueCode_ != hashCode)
        {
            SC.Log("Hacking:: ******* Hack detected...");
			
			UnityEngine.Application.Quit();//shuts down client, when hack attempt is detected
        }
    }

    public void setUniqueCode(int uCode)
    {
		uniqueCode_ = uCode;                
    }

    public int getUniqueCode()
    {
		return uniqueCode_;
    }

    public void showErrorDialog()
    {
    }

    public void clickButtonAtIndex(int buttonIndex, ELDialogView pSenderObject)
    {
        Application.Quit();
    }
}
