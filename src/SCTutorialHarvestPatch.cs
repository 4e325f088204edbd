/*
 * Holds only logging stubs: getInstance returns this component and changeState writes a debug
 * message.
 */
using UnityEngine;

public class SCTutorialHarvestPatch : MonoBehaviour
{
	public SCTutorialHarvestPatch getInstance()
	{
		SCTutorialHarvestPatch instance = this;
		Debug.Log("run Animation here");
		return instance;
	}

	public void changeState(string state)
	{
		Debug.Log("Animation here");
	}
}
