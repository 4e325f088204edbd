/*
 * Empty leaderboard row component with no behaviour yet.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCLeaderBoardCell : MonoBehaviour
{
	void Start ()
	{
	}

	void Update ()
	{
	}
}
