using UnityEngine;

public class SCTutorialHarvestPatch : MonoBehaviour
{
	public SCTutorialHarvestPatch getInstance()
	{
		SCTutorialHarvestPatch sCTutorialHarvestPatch = this;
		Debug.Log("run Animation here");
		return sCTutorialHarvestPatch;
	}

	public void changeState(string state)
	{
		Debug.Log("Animation here");
	}
}
