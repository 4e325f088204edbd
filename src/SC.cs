/*
 * Passes text to Unity's console through two helpers, each gated by the same private static flag.
 */
using UnityEngine;

public class SC : MonoBehaviour
{
	private static bool isDebugModeOn;

	public static void Log(string msg)
	{
		if (isDebugModeOn)
		{
			Debug.Log((object)msg);
		}
	}

	public static void LogQuery(string msg)
	{
		if (isDebugModeOn)
		{
			Debug.Log((object)msg);
		}
	}
}
