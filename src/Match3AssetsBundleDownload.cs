using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads the match-three mini-game, which ships apart from the farm as an asset bundle, and
/// keeps it on the device: a bundle downloaded once is loaded again at every start, so the game
/// opens at once. ProgressBarBase is shown by SCMainController while the download runs.
/// </summary>
public class Match3AssetsBundleDownload : MonoBehaviour
{
	public static Match3AssetsBundleDownload instance;

	private const string BUNDLE_FILE = "Match3.unity3d";
	private const string MATCH3_PREFAB = "Match3";

	public GameObject ProgressBarBase;

	/// <summary>
	/// Where the bundle is downloaded from.
	/// </summary>
	public string AssetsBundleURL;

	/// <summary>
	/// The mini-game, once its bundle is loaded; null before.
	/// </summary>
	public GameObject Match3Prefab { get; private set; }

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		string bundlePath = getBundlePath();
		if (PlayerPrefs.GetInt(Constants.ASSETS_BUNDLE_DOWNLOADED, 0) > 0 && File.Exists(bundlePath))
		{
			loadBundle(File.ReadAllBytes(bundlePath));
		}
	}

	private string getBundlePath()
	{
		return ELFileUtil.getDocumentDirectoryPath() + BUNDLE_FILE;
	}

	public bool ifAssetsBundleDownloaded()
	{
		return Match3Prefab != null;
	}

	public void DownloadAssetsBundle()
	{
		StartCoroutine(downloadAssetsBundle());
	}

	/// <summary>
	/// Downloads and keeps the bundle, then gives the match-three button back. A failed download
	/// tells the player to check the connection.
	/// </summary>
	private IEnumerator downloadAssetsBundle()
	{
		WWW request = new WWW(AssetsBundleURL);
		while (!request.isDone)
		{
			yield return null;
		}
		ProgressBarBase.SetActive(false);
		SCMainController mainController = SCMainController.sharedMainController();
		mainController.MatchThreeButton.interactable = true;
		if (string.IsNullOrEmpty(request.error) && loadBundle(request.bytes))
		{
			File.WriteAllBytes(getBundlePath(), request.bytes);
			PlayerPrefs.SetInt(Constants.ASSETS_BUNDLE_DOWNLOADED, 1);
			PlayerPrefs.Save();
		}
		else
		{
			SC.Log("Match3AssetsBundleDownload:: download failed " + request.error);
			mainController.CheckInternetPopUp();
		}
	}

	private bool loadBundle(byte[] bundleData)
	{
		AssetBundle bundle = AssetBundle.LoadFromMemory(bundleData);
		if (bundle == null)
		{
			return false;
		}
		Match3Prefab = bundle.LoadAsset<GameObject>(MATCH3_PREFAB);
		return Match3Prefab != null;
	}
}
