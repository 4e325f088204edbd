using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Downloads files for the game over WWW and hands the text to the caller, and hands the server
/// data downloaded last (news, offers, reward codes) to the managers once the farm has loaded.
/// It lives on its own object in the current scene, created on first use.
/// </summary>
public class SCDownloadHelper : MonoBehaviour
{
	private static SCDownloadHelper instance_;

	public static SCDownloadHelper sharedSCDownloadHelper()
	{
		if (instance_ == null)
		{
			instance_ = new GameObject("SCDownloadHelper").AddComponent<SCDownloadHelper>();
		}
		return instance_;
	}

	void Awake()
	{
		instance_ = this;
	}

	public void loadDataFromJson()
	{
		SCJsonManager.sharedSCJsonManager().loadDataFromJson();
	}

	/// <summary>
	/// onSuccess gets the downloaded text; onFailure is called when the file could not be had.
	/// </summary>
	public void downloadFile(string url, Action<string> onSuccess, Action onFailure)
	{
		StartCoroutine(download(url, onSuccess, onFailure));
	}

	private IEnumerator download(string url, Action<string> onSuccess, Action onFailure)
	{
		WWW request = new WWW(url);
		while (!request.isDone)
		{
			yield return null;
		}
		if (string.IsNullOrEmpty(request.error))
		{
			onSuccess(request.text);
		}
		else
		{
			SC.Log("SCDownloadHelper:: download of " + url + " failed: " + request.error);
			onFailure();
		}
	}
}
