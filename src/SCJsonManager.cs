using UnityEngine;

/// <summary>
/// The game's server data and the game recovery. The server data is the JSON at the config's
/// json_link:
/// {"jsonV": version, "newsV": n, "news": {...}, "rewards": [...], "offerV": n, "offers": [...]}
/// "news" is the news panel entry, "rewards" the reward codes and "offers" the custom offers. The
/// last download is kept in ServerData.json, so the data is there at the next start as well.
/// A recovery downloads the game state that support saved under the player's code, at
/// recovery_json_url + code + ".txt", and makes it the saved game for the next start.
/// </summary>
public class SCJsonManager
{
	private const string SERVER_DATA_FILE = "ServerData.json";
	private const string RECOVERY_FILE_EXTENSION = ".txt";

	private static SCJsonManager instance_;

	private bool isDataPopulated_;
	private float jsonVersion_;
	private string recoveredGameState_;

	public static SCJsonManager sharedSCJsonManager()
	{
		if (instance_ == null)
		{
			instance_ = new SCJsonManager();
		}
		return instance_;
	}

	private string getServerDataPath()
	{
		return ELFileUtil.getDocumentDirectoryPath() + SERVER_DATA_FILE;
	}

	/// <summary>
	/// An empty code downloads the server data; any other code downloads the recovery game state
	/// for that code. The delegate, when given, is told whether the file could be had.
	/// </summary>
	public void downloadJsonFile(SCDownloadHelperDelegate aDelegate, string code)
	{
		recoveredGameState_ = null;
		if (string.IsNullOrEmpty(code))
		{
			string url = VGGameConfig.sharedInstance().getJsonDownloadLink();
			SCDownloadHelper.sharedSCDownloadHelper().downloadFile(url, text =>
			{
				ELFileUtil.writeStringToFile(text, getServerDataPath());
				// The new data is handed to the managers the next time it is needed.
				isDataPopulated_ = false;
				if (aDelegate != null)
				{
					aDelegate.fileDownloadSuccess();
				}
			}, () =>
			{
				if (aDelegate != null)
				{
					aDelegate.fileDownloadFail();
				}
			});
		}
		else
		{
			string url = VGGameConfig.sharedInstance().getRecoveryJsonURL() + WWW.EscapeURL(code) + RECOVERY_FILE_EXTENSION;
			SCDownloadHelper.sharedSCDownloadHelper().downloadFile(url, text =>
			{
				recoveredGameState_ = text;
				if (aDelegate != null)
				{
					aDelegate.fileDownloadSuccess();
				}
			}, () =>
			{
				recoveredGameState_ = null;
				if (aDelegate != null)
				{
					aDelegate.fileDownloadFail();
				}
			});
		}
	}

	public bool isDataPopulated()
	{
		return isDataPopulated_;
	}

	/// <summary>
	/// The version of the server data last loaded; above the config's jsonV it means a newer game
	/// version is out.
	/// </summary>
	public float getJsonVersion()
	{
		return jsonVersion_;
	}

	private ELMap readServerData()
	{
		string serverData = ELFileUtil.getStringFromFile(getServerDataPath());
		if (serverData == "")
		{
			return null;
		}
		return ELJsonUtil.createELMapFromString(serverData);
	}

	/// <summary>
	/// Hands the kept server data to the news panel and custom offer managers. Without data,
	/// nothing changes and the data stays unpopulated.
	/// </summary>
	public void loadDataFromJson()
	{
		ELMap serverData = readServerData();
		if (serverData == null)
		{
			return;
		}
		jsonVersion_ = (float)serverData.getDoubleValueForKey("jsonV", 0.0);

		SCNewsPanelManager newsPanelManager = SCGameState.sharedGameState().getNewsPanelmanager();
		newsPanelManager.populateNewsPanelData(serverData.getValueForKey("news") as ELMap, serverData.getIntValueForKey("newsV", 0));
		newsPanelManager.populateUserRewardsData(serverData.getValueForKey("rewards") as ELArray);

		SCGameState.sharedGameState().getCustomOfferManager().populateOffersData(serverData.getValueForKey("offers") as ELArray, serverData.getIntValueForKey("offerV", 0));
		isDataPopulated_ = true;
	}

	/// <summary>
	/// Reward descriptions are kept in the current language, so they are read again after the
	/// language changes.
	/// </summary>
	public void ReloadRewardsData()
	{
		ELMap serverData = readServerData();
		if (serverData == null)
		{
			return;
		}
		SCGameState.sharedGameState().getNewsPanelmanager().populateUserRewardsData(serverData.getValueForKey("rewards") as ELArray);
	}

	/// <summary>
	/// Makes the recovered state the saved game that loads next, stops all further saving so the
	/// running farm can not overwrite it, and tells the player; closing that message quits the
	/// game, and the recovered farm loads at the next start. Without a recovered state (an empty
	/// code downloads the server data, not a game) the code is refused as a wrong one.
	/// </summary>
	public void gameStateJsonDownloadSuccess()
	{
		if (string.IsNullOrEmpty(recoveredGameState_))
		{
			gameStateJsonDownloadFail();
			return;
		}
		SCGameState gameState = SCGameState.sharedGameState(true);
		gameState.SetFixingState();
		ELFileUtil.writeStringToFile(recoveredGameState_, ELFileUtil.getDocumentDirectoryPath() + "SampleGameState.txt");
		PlayerPrefs.SetInt("CurrentGameState", 1);
		PlayerPrefs.Save();

		gameState.getPopUpManager().removeCurrentPopUp();
		MessageBox messageBox = MessageBox.MakeToast(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.TEXT_RECOVER_GAME),
			ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_CONGRATULATIONS_TEXT), "default", true);
		if (messageBox != null)
		{
			gameState.getPopUpManager().addAndShowPopUp(messageBox);
		}
	}

	/// <summary>
	/// No game state is saved under the code; the recovery pop-up stays open for another try.
	/// </summary>
	public void gameStateJsonDownloadFail()
	{
		MessageBox messageBox = MessageBox.MakeToast(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.TEXT_RECOVER_GAME),
			ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEYTEXT_WRONG_CODE), "default", false);
		if (messageBox != null)
		{
			SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(messageBox);
		}
	}
}
