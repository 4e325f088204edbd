using UnityEngine;
using System.IO;
using System;



public class SCRateUsManager
{
    IMailResponceHandler _delegate;
    public void sendReportIssueEmail(IMailResponceHandler _pdelegate)
    {
        _delegate = _pdelegate;
        SCInAppOverlay.sharedInstance().inAppShowProgress();
        EncodeAndSaveGameState();
        string extraDetails = "\n\nDO NOT WRITE BELOW THIS LINE\n" +
        "Game Version:" + VGGameConfig.sharedInstance().GetBuildVersion();

        string email_subject = "Feedback-Farm Day Village Farming";

        if (Constants.IsIOSDevice())
        {
            email_subject += " - iOS";
        }
        else
        {
            email_subject += " - Android";
        }

        openEmailDialogWithAttachment(_delegate, email_subject + ";" + SCGameConstants.sharedGameConstants(true).getRecoveryEmailAddress(), extraDetails);
    }
    private void openEmailDialogWithAttachment(IMailResponceHandler _pdelegate, string extras, string parametrs)
    {
        #if UNITY_ANDROID
        string param = "";
        if (parametrs.Length > 0)
        {
            param = param + " " + parametrs;
        }


        string attachPath2 = ELFileUtil.getDocumentDirectoryPath() + "EncodedGameStateBackup.txt";
        object[] ObjParameters = { extras, param, File.ReadAllText(ELFileUtil.getDocumentDirectoryPath() + "EncodedGameState.txt"), ELFileUtil.doFileExist(attachPath2) ? File.ReadAllText(attachPath2) : "", "T"};
        /*
             * ObjParameters[0] : Email id & recipient of email (format : emailId;recipientname)
             * ObjParameters[1] : content of email
             * ObjParameters[2] : attachement 1
             * ObjParameters[3] : attachment 2 (Pass empty string("") if attachment 2 is not available)
             * ObjParameters[4] ;Attachments txt(T) or presence of attachment(F)
             */

        using (AndroidJavaClass jc = new AndroidJavaClass("com.ids.biglittlefarmerutils.BigLittleFarmerUtils"))
        {
            using (AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("instance"))
            {
                jo.Call("sendEmail", ObjParameters);
            }
        }
        #endif
    }
    private void EncodeAndSaveGameState()
    {

        string path1 = ELFileUtil.getDocumentDirectoryPath() + "SampleGameState.txt";
        string path2 = ELFileUtil.getDocumentDirectoryPath() + "SampleGameStateBackup.txt";

        if (ELFileUtil.doFileExist(path1))
        {
            string strFileData = File.ReadAllText(path1);
            if (string.IsNullOrEmpty(strFileData))
            {
                strFileData += "No Data UserLevel " + PlayerPrefs.GetInt("UserLevelForReportIssue", 1);
            }
            string encodedData = ELUtil.Base64Encode(strFileData);

            String path11 = ELFileUtil.getDocumentDirectoryPath() + "EncodedGameState.txt";

            if (!(ELFileUtil.doFileExist(path11)))
            {
                FileStream fs = File.Create(path11);
                fs.Close();
            }
            ELFileUtil.writeStringToFile(encodedData, path11);
        }

        if (ELFileUtil.doFileExist(path2))
        {
            string strFileData = File.ReadAllText(path2);

            if (string.IsNullOrEmpty(strFileData))
            {
                strFileData += "No Data";
            }

            string encodedData = ELUtil.Base64Encode(strFileData);

            String path11 = ELFileUtil.getDocumentDirectoryPath() + "EncodedGameStateBackup.txt";




            if (!(ELFileUtil.doFileExist(path11)))
            {
                FileStream fs = File.Create(path11);
                fs.Close();
            }

            ELFileUtil.writeStringToFile(encodedData, path11);
        }
    }
    public void EmailSendCallback(string Result)
    {
        SCInAppOverlay.sharedInstance().inAppHideProgress();
        switch(Result)
        {
            case "EmailSuccess":
            {
                _delegate.onMailResponce(EmailResult.SUCCESS);
            }
            break;
            case "EmailFailure":
            {
                _delegate.onMailResponce(EmailResult.FAILURE);
            }
            break;
        }
    }

}
