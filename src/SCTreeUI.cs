/*
 * Plays named animation clips on the tree's Animation component and forwards animation-finished
 * and state-check callbacks to the SCUITree set as delegate.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class SCTreeUI : MonoBehaviour
{
    private Animation tree_;

    SCUITree delegate_;

	void Awake()
	{
		tree_ = this.transform.GetComponent<Animation>();
	}

	public static SCTreeUI getInstance(string ccbiName, string path)
	{
        return null;
	}
	
	private void onExit()
	{

	}
	private void onEnter()
	{

	}
	
	public void setDelegate(SCUITree __delegate)
	{
		delegate_ = __delegate;
	}
	
	public void completedAnimationSequenceNamed(string name_)
	{
		if (delegate_ != null)
		{
			delegate_.completedAnimationSequenceNamed(name_);
		}
	}
	
	public void CheckTreeState()
	{
		// Requires setDelegate to have been called first; unlike the method above, it has no null
		// check.
		delegate_.CheckTreeState__();
	}


	public void changeState(string state)
	{
		if (tree_ != null)
		{
			tree_.clip = tree_.GetClip(state);
			tree_.Play();
		}
		else
		{
			// Fetches the component here if Awake hasn't run yet.
			tree_ = transform.GetComponent<Animation>();
			tree_.clip = tree_.GetClip(state);
			tree_.Play();
		}
	}
}
