using UnityEngine;

/* $class
 	@classname SCMakerCCB
  	@created Oct 27, 2014
	@description Handles the animation states of a maker machine
*/
public class SCMakerCCB : MonoBehaviour
{
 /// <summary>
 /// Set in Start; getInstance ignores its path argument and returns the last maker that started.
 /// </summary>
 private static SCMakerCCB instance;

    [SerializeField]
    Animator animator;
    [SerializeField]
    GameObject underConstruction;
    [SerializeField]
    GameObject constructionComplete;
    [SerializeField]
    GameObject idle;
    [SerializeField]
    GameObject working;


	public Transform InputPos;

	#region Initializer
    // initialize CCB
    void Start()
    {
		animator = GetComponentInChildren<Animator>();
		instance = this;

		if (InputPos == null) {
			InputPos = transform;
		}
    }

    /// <summary>
    /// Returns CCB instance
    /// </summary>
    /// <param name="path"></param>
    public static SCMakerCCB getInstance(string path)
    {
        return instance;
    }

   /// <summary>
   /// initialize bool
   /// </summary>
   /// <returns></returns>
    public virtual bool init()
    {
        return true;
    }
    #endregion





    #region methods

    #region Animation Sequence_CallBack_Handler
    /// <summary>
    /// Sequence 2 hides the under-construction object and 3 hides the construction-complete object;
    /// other values do nothing.
    /// </summary>
    public void completedAnimationSequenceNamed(int name)
    {
        switch (name)
        {
            case 2:
				underConstruction.SetActive(false);
                break;
            case 3:
			constructionComplete.SetActive(false);
                break;
            default:
                break;
        }
    }
    #endregion

    // To Change the Anim state Maker machine to new work state or INIT state
    public void changeState(int state)
    {
        switch (state)
        {
            case 1:
			underConstruction.SetActive(true);
                break;
            case 2:
			constructionComplete.SetActive(true);
                break;
			case 3:
			idle.SetActive(true);
			working.SetActive(false);
                break;
            case 4:
			working.SetActive(true);
			idle.SetActive(false);

                break;
        }

		// changeState can run before Start, so the Animator is looked up here too.
		if (animator == null)
        {
			animator = GetComponentInChildren<Animator>();
        }

		animator.SetInteger("State", state);
    }
    #endregion
}
