/*
 * Holds the app's static configuration strings: an empty-image file name, a help page address, a
 * server salt value, the Facebook app and page identifiers, and the title, links, picture,
 * caption, name, description and invite text used by Facebook share and invite popups. Every field
 * is public static without readonly or const, so any code can reassign it at run time.
 */
using System.Linq;
using UnityEngine; 

public class ELConfig {
	
	public ELConfig()
	{
	}
    public static string VG_EMPTY_IMAGE_NAME = "base.png";

	/***************************************************************

                                      URLs

	 **************************************************************/

	public static string VG_HELP_URL = "http://203.0.113.10/scarecrow_pages/help.html";
	public static string EL_SRV_SLT = "YOUR_SERVER_SALT";

    #region FACE_BOOK_STRINGS
    public static string FB_App_ID = "YOUR_FB_APP_ID";
    public static string FB_Page_ID = "YOUR_FB_PAGE_ID";

    /// <summary>
    /// This is a notification name used as an identifier, not text shown to players.
    /// </summary>
    public static string FB_Friend_Invite_Notification = "FBFriendInviteNotification";

    //FaceBook Share popup and PopUp Data

    public static string SL_FB_APP_TITLE = "HAYRIDE";
	public static string SL_FB_REDIRECT_URL = "http://www.studio.example";
	public static string SL_FB_LINK = "http://www.studio.example";
	public static string SL_FB_PICTURE = "http://fbrell.com/f8.jpg";
	public static string SL_FB_CAPTION = "HAYRIDE";
	public static string SL_FB_NAME = "HAYRIDE";
	public static string SL_FB_DESCRIPTION = "Play ScareCrow with your friends to make alliances and attack with more strength.";
	public static string SL_FB_INVITE_TITLE ="Join me in HAYRIDE";
	public static string SL_FB_INVITE_DESCRIPTION = "Lets Make an allience in world's best stretegy";
	public static string SL_FB_MESSAGE = "Welcome from HAYRIDE";
    #endregion

}
