using System.Collections;
using UnityEngine;

/// <summary>
/// On the first start, asks the player for a language before anything else opens: the language
/// pop-up is shown once the loading screen is gone, and tutorial steps wait until it has been
/// closed (SCSelectLanguagePopUp then sets FIRST_TIME_LANGUAGE_POPUP to 1). It lives on its own
/// object in the current scene, created on first use.
/// </summary>
public class SCFIrstTimeLanguageCheck : MonoBehaviour
{
	private static SCFIrstTimeLanguageCheck instance_;

	public static SCFIrstTimeLanguageCheck instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new GameObject("SCFIrstTimeLanguageCheck").AddComponent<SCFIrstTimeLanguageCheck>();
			}
			return instance_;
		}
	}

	void Awake()
	{
		instance_ = this;
	}

	public bool isFirstTimeLanguagePopUpShown()
	{
		return PlayerPrefs.GetInt(Constants.FIRST_TIME_LANGUAGE_POPUP, 0) == 1;
	}

	/// <summary>
	/// Waits one second, as long as the loading screen stays, then opens the language pop-up if it
	/// has never been closed.
	/// </summary>
	public IEnumerator ShowFirstTimeLanguagePopUp()
	{
		yield return new WaitForSeconds(1f);
		if (!isFirstTimeLanguagePopUpShown())
		{
			SCSelectLanguagePopUp popup_ = SCSelectLanguagePopUp.getInstance();
			popup_.creatView();
			SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(popup_);
		}
	}

	/// <summary>
	/// Shows the current tutorial step once the first-time language pop-up is out of the way.
	/// </summary>
	public void WaitforLanguagePopUpHandler()
	{
		StartCoroutine(SCGameState.sharedGameState().getTutorialManager().WaitforLanguagePopUp());
	}
}
