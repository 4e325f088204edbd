/*
 * Empty leaderboard row component with no behaviour yet.
 */
using UnityEngine;
public class SCEventLeaderBoardCell : MonoBehaviour
{
	void Start ()
	{
	}

	void Update ()
	{
	}
}
