using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty popup placeholder with no behaviour.
/// </summary>
public class SCEventLeaderBoardPopUp : SCBasePopUp
{
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
