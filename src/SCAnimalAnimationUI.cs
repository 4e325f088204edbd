/*
 * Drives animal and pet animations for one UI animal. The static getInstance methods hand out the
 * last-awakened component and store its type, path and store key on it. For the five farm animal
 * types, changeState sets the Animator's integer State. For pets, it switches between the front
 * and back Spine nodes under parentRef_, picks a Spine animation name from the state and pet type,
 * manages a sleep particle, and ten seconds later reports the state back to parentRef_. Pet states
 * need petRef_ from changeStateForPet and parentRef_ from setParentRef. A persisted counter under
 * "animationSequence" records how often a sequence was repeated.
 */
using System;
using UnityEngine;
using Spine.Unity;

/* $class
 	@classname SCAnimalAnimationUI
  	@created Oct 20,2014
	@description For Handling animal Animation
*/
public class SCAnimalAnimationUI : MonoBehaviour
{
    // @member Instance of SCAnimalAnimationUI
    private static SCAnimalAnimationUI Instance;

    // @member path to the animation .ccbi file
    private string path_;

    // @member current animation state
    private string currentState_;

    // @member animalType
    public sc_kAnimalType animalType_;

    /// <summary>
    /// Receives completed-sequence names and supplies the transform whose children hold the front
    /// and back Spine nodes; it stays null until setParentRef is called.
    /// </summary>
    private SCUIAnimal parentRef_;

    /// <summary>
    /// The pet whose skeletonAnimation, meshRenderer and sleep state are changed by pet states; it
    /// is set only through changeStateForPet.
    /// </summary>
    private SCUIPet petRef_;

    /// <summary>
    /// Key checked against SCGameLoader.isAnimation; changeState does its animation work only while
    /// that check is false for this key.
    /// </summary>
    private string storeKey_ = "";

    private bool animationSequence = false;
   
    #region Constructor & Distructor

    /*
	 @description Costructor
	 @params none
	 @returns none
	*/
    public SCAnimalAnimationUI()
    {
        // Starts with no parent, an empty state and the None type, so nothing is animated until a
        // type and state are set.
        parentRef_ = null;
        currentState_ = "";
        animalType_ = sc_kAnimalType.sc_kAnimalTypeNone;
    }

    #endregion

    #region Initializer

    // @description Awake Calls first
    void Awake()
    {
        // Each Awake overwrites the shared Instance, so getInstance returns whichever component
        // woke last.
        Instance = this;
    }

    // @description Start
    void Start()
    {
    }
    #endregion


    #region Animation Setup


    /**
	 * Returns an instance of SCAnimalAnimationUI class
	 *
	 * @param {ccbiName, path} Name and Path of ccbi file to load
	 * @returns { SCAnimalAnimationUI } Instance of SCAnimalAnimationUI class
	 */
    public static SCAnimalAnimationUI getInstance(string ccbiName, string path)
    {
        // Both arguments are not read; the shared Instance is returned as it stands, which is null
        // before any Awake.
        return Instance;
    }

    /// <summary>
    /// Both branches store the type, path and store key on the shared instance. Only when the
    /// loader reports the key as an animation is initAnimData run, and it runs before the store key
    /// is set.
    /// </summary>
    public static SCAnimalAnimationUI getInstance(sc_kAnimalType animalType,string ccbiName, string path, string storeKey)
    {
        SCAnimalAnimationUI animalRef;

        if (!SCGameLoader.sharedSCGameLoader().isAnimation(storeKey))
        {
            animalRef = SCAnimalAnimationUI.getInstance(ccbiName, path);

            animalRef.setAnimalType(animalType);
            animalRef.setPath(path);
            animalRef.setStoreKey(storeKey);

        }
        else
        {
            animalRef = SCAnimalAnimationUI.Instance;

            animalRef.setAnimalType(animalType);
            animalRef.setPath(path);
            animalRef.initAnimData();
            animalRef.setStoreKey(storeKey);
        }

        return animalRef;
    }

    /**
	 * Intialize the something.
	 *
	 * @param {null} 
	 * @returns {True} if successfull
	 */
    bool init()
    {
        return true;
    }

    /**
	 * Returns whether the animation sequence was already repeated
	 *
	 * @param {null} 
	 * @returns {bool} true if the stored sequence count is above 2
	 */
    public bool getIsRepeated()
    {
        // Reads the persisted counter; for example, a stored 2 gives false and a stored 3 gives
        // true.
        int count = ELUserDefaults.sharedInstance().getIntValue("animationSequence");
        if (count > 2)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /**
     * Increments the stored animation sequence count
     *
     * @param {bool} newFlag
     * @returns {void}
     */
    public void setIsRepeated(bool newFlag)
    {
        // Reads, increments and writes back the persisted counter on every call, so two calls take
        // 1 to 3, after which getIsRepeated returns true.
        int count;
        count = ELUserDefaults.sharedInstance().getIntValue("animationSequence");
        count++;
        ELUserDefaults.sharedInstance().setIntValue("animationSequence",count);
    }

    #endregion

    #region Animation Initializer

    public void initAnimData()
    {
        string path = this.path_;

        switch (this.animalType_)
        {
            case sc_kAnimalType.sc_kAnimalTypeHen:
                break;
            case sc_kAnimalType.sc_kAnimalTypeCow:
                break;
            case sc_kAnimalType.sc_kAnimalTypePig:
                break;
            case sc_kAnimalType.sc_kAnimalTypeSheep:
                break;
            case sc_kAnimalType.sc_kAnimalTypeGoat:
                break;
        }
    }
    #endregion
    #region Animation Loader Handler
    public void hensAnimationDoneCB()
    {
    }
    #endregion

    #region SequenceCallBack Handler
    /// <summary>
    /// Forwards the finished state name to the parent UI animal; when no parent is set, the call is
    /// silently dropped.
    /// </summary>
    public void completedAnimationSequenceNamed(string name)
    {

        if (this.parentRef_ != null)
        {
            this.parentRef_.animationCompleteCallback(name);
        }
    }

    #endregion

    #region getters and setters

    // getters and setters

    /*
	 @description Accesor method for getting the current animation state
	 @params none
	 @returns currentState_ : string
	*/
    public string getCurrentState()
    {
        return currentState_;
    }

    #endregion

    #region Animation Name Getter

    /**
	 * Returns an Animation Names from animation XML
	 *
	 * @param {String} Animation Name
	 * @returns {String} Spine animation Name
	 */
    private string GetAnimalAnimationName(string name)
    {
        switch (name)
        {
            case "1":
                return "";
            case "2":
                return "";
               
            case "3":
                return "";
                
            case "4":
                return "";
               
            default:
                return "";
                
        }
    }
    #endregion


    #region States

    /*
     @description Changes the animation state for pets as per the Shop selection
	 @params pAnimation : string , pet : SCUIPet
	 @returns void	
	 */
    public void changeStateForPet(string pAnimation, SCUIPet pet)
    {
        // petRef_ must be stored before changeState, because the pet branch reads it at once.
        petRef_ = pet;
        changeState(pAnimation);
    }


    /// <summary>
    /// Stores the state even when nothing is played, so getCurrentState and the delayed
    /// AnimationSequence see the newest value.
    /// </summary>
    public void changeState(string state)
    {
        currentState_ = state;

        // The MeshRenderer is disabled and immediately re-enabled before any state work; an empty
        // state returns right after this.
        base.gameObject.GetComponent<MeshRenderer>().enabled = false;

        base.gameObject.GetComponent<MeshRenderer>().enabled = true;

        if (state == "") {
            return;
        }

        if (!SCGameLoader.sharedSCGameLoader().isAnimation(storeKey_))
        {
            if (animalType_ == sc_kAnimalType.sc_kAnimalTypeHen ||
                animalType_ == sc_kAnimalType.sc_kAnimalTypeCow ||
                animalType_ == sc_kAnimalType.sc_kAnimalTypeGoat ||
                animalType_ == sc_kAnimalType.sc_kAnimalTypePig ||
                animalType_ == sc_kAnimalType.sc_kAnimalTypeSheep)
            {
                // Farm animals use numeric states, so the text must parse as an integer; for
                // example, "2" sets State to 2, and text such as "Sitting" makes int.Parse throw.
                base.GetComponent<Animator>().SetInteger("State", int.Parse(state));
            }
            else
            {
                var petRef1 = petRef_;

               	// Both Sleeping and Sniffing keep the sleep particle. The isSleepingNow flag
               	// ensures only one particle is created per sleep, however often the state repeats.
               	if (state.Contains("Sleeping") || state.Contains("Sniffing"))
               	{
					if (!petRef1.isSleepingNow)
					{
						petRef1.isSleepingNow = true;
						GameObject go = GameObject.Instantiate(petRef1.SleepEffect) as GameObject;
						go.transform.SetParent(petRef1.transform);
						go.transform.localPosition = new Vector3(0, 0, 1);
						// The fixed name lets the else branch find and destroy this particle later
						// with transform.Find.
						go.name = "sleep_particle";
						
					}
               	}
				else
				{
					// Any other state, including Kneading, clears the flag and removes the
					// particle if one is present.
					petRef1.isSleepingNow = false;
					Transform t = petRef1.transform.Find("sleep_particle");
					
					if (t != null)
					{
						GameObject.Destroy(t.gameObject);
						
					}
				}

                // Substring match, so "Walk Back" and "Run Back" select the back node and every
                // other state selects the front node.
                if (state.Contains("Back"))
                {
                    SwitchAnimationNodeDirection(-1);
					
					string animationName = getProperAnimationNameForPet(state, animalType_);

                    // Read after SwitchAnimationNodeDirection, which reassigns skeletonAnimation
                    // to the node just activated.
                    var sAnimation = petRef1.skeletonAnimation;

                    // Failures while setting the animation, such as an empty or unknown name, are
                    // logged and not rethrown, so the delayed callback below is still scheduled.
                    try
                    {
                        sAnimation.AnimationName = animationName;
                        sAnimation.AnimationState.SetAnimation(0, animationName, true);
                    }
                    catch (Exception e)
                    {
                        Debug.Log("Exception Begin ---------------------------");
                        Debug.Log("Exception" + e.Message + "Object" + e.StackTrace);
                        Debug.Log("Animation" + state + "==" + animationName);
                        Debug.Log("Animal Type" + animalType_);
                        Debug.Log("Exception End ---------------------------");
                    }
                }
                else
                {

                    SwitchAnimationNodeDirection(1);
					
					string animationName =getProperAnimationNameForPet(state, animalType_);

                    var sAnimation = petRef1.skeletonAnimation;

                    try
                    {
                        sAnimation.AnimationName = animationName;
                        sAnimation.AnimationState.SetAnimation(0, animationName, true);
                    }
                    catch (Exception e)
                    {
                        Debug.Log("Exception Begin ---------------------------");
                        Debug.Log("Exception" + e.Message + "Object" + e.StackTrace);
                        Debug.Log("Animation" + state + "==" + animationName);
                        Debug.Log("Animal Type" + animalType_);
                        Debug.Log("Exception End ---------------------------");
                    }
                }

                // Scheduled on every pet state change. After ten seconds, AnimationSequence
                // reports currentState_ as it is at that moment, which may be a later state.
                LeanTween.delayedCall(base.gameObject, 10, () =>
                {
                    this.AnimationSequence();
                });
            }
        }
    }


    /// <summary>
    /// Child 0 of the parent holds the Spine nodes, except when it has one of the four listed
    /// names, in which case child 4 is used. Under that container, child 0 is the front view and
    /// child 1 the back view. Passing -1 shows the back view, 1 shows the front view, and any other
    /// value changes nothing.
    /// </summary>
    public void SwitchAnimationNodeDirection(int node)
    {
        int frontNode = 0;
        int backNode = 1;

        Transform animation = parentRef_.transform.GetChild(0);

        if (animation.name.Equals("BTC") || animation.name.Equals("BBC") ||
		animation.name.Equals("BRC") || animation.name.Equals("BRL"))
        {
            animation = parentRef_.transform.GetChild(4);
        }

        if (node == -1)
        {
            animation.GetChild(frontNode).gameObject.SetActive(false);
            animation.GetChild(backNode).gameObject.SetActive(true);

            // The pet's renderer and skeleton references are pointed at the active node so that
            // later animation calls go to the visible view.
            petRef_.meshRenderer = animation.GetChild(backNode).GetComponent<MeshRenderer>();
            petRef_.skeletonAnimation = animation.GetChild(backNode).GetComponent<SkeletonAnimation>();

        }

        else if (node == 1)
        {
            animation.GetChild(backNode).gameObject.SetActive(false);
            animation.GetChild(frontNode).gameObject.SetActive(true);

            petRef_.meshRenderer = animation.GetChild(frontNode).GetComponent<MeshRenderer>();
            petRef_.skeletonAnimation = animation.GetChild(frontNode).GetComponent<SkeletonAnimation>();
        }
    }

    /// <summary>
    /// Maps a pet state and pet type to a Spine animation name; for example, "Walk Back" with Horse
    /// gives "walk_4". Back and Front variants share one name, and any state or type not listed
    /// returns an empty string.
    /// </summary>
    public string getProperAnimationNameForPet(string pState, sc_kAnimalType pAnimalType)
    {
        string animationName = "";

        if (pState.Equals("Standing"))
        {
            if(pAnimalType == sc_kAnimalType.sc_kAnimalTypeCat)
            {
                animationName = "idle";
            }
            else if(pAnimalType == sc_kAnimalType.sc_kAnimalTypeHorse)
            {
                animationName = "idel_01";
            }
            else if(pAnimalType == sc_kAnimalType.sc_kAnimalTypeDog)
            {
                animationName = "Idle";
            }
        }
        else if (pState.Equals("Run Back") || pState.Equals("Run Front"))
        {
            animationName = "run";
        }
        else if (pState.Equals("Sitting"))
        {
            if(pAnimalType == sc_kAnimalType.sc_kAnimalTypeCat)
            {
                animationName = "sitting";
            }
            else if(pAnimalType == sc_kAnimalType.sc_kAnimalTypeHorse)
            {
                animationName = "sit_01";
            }
            else if(pAnimalType == sc_kAnimalType.sc_kAnimalTypeDog)
            {
                animationName = "siting";
            }

        }
        else if (pState.Equals("Eating"))
        {
            if(pAnimalType == sc_kAnimalType.sc_kAnimalTypeCat)
            {
                animationName = "Drinking";    
            }
            else if(pAnimalType == sc_kAnimalType.sc_kAnimalTypeHorse)
            {
                animationName = "eating_down";
            }
            else if(pAnimalType == sc_kAnimalType.sc_kAnimalTypeDog)
            {
                animationName = "drinking";
            }
        }
        else if(pState.Equals("Sleeping"))
        {
            if (pAnimalType == sc_kAnimalType.sc_kAnimalTypeCat)
            {
				animationName = "Sleep2";
            }
            else if(pAnimalType == sc_kAnimalType.sc_kAnimalTypeHorse)
            {
                animationName = "sleeping_idel";
            }
            else if(pAnimalType == sc_kAnimalType.sc_kAnimalTypeDog)
            {
                animationName = "Sleeping";
            }
        }
        else if (pState.Equals("Walk Back") || pState.Equals("Walk Front"))
        {
            if (pAnimalType == sc_kAnimalType.sc_kAnimalTypeCat)
            {
                animationName = "walk2";
            }
            else if(pAnimalType == sc_kAnimalType.sc_kAnimalTypeHorse)
            {
                animationName = "walk_4";
            }
            else if(pAnimalType == sc_kAnimalType.sc_kAnimalTypeDog)
            {
                animationName = "walk2";
            }
        }
        else if(pState.Equals("Sniffing") || pState.Equals("Kneading"))
        {
            // Sniffing and Kneading reuse sleep-style animations for each of the three pet types.
            if (pAnimalType == sc_kAnimalType.sc_kAnimalTypeCat)
            {
                animationName = "Sleep";
            }
            else if(pAnimalType == sc_kAnimalType.sc_kAnimalTypeHorse)
            {
                animationName = "sleeping_idel";
            }
            else if(pAnimalType == sc_kAnimalType.sc_kAnimalTypeDog)
            {
                animationName = "Sleeping";
            }
        }

        return animationName;
    }

    /// <summary>
    /// Reports the current state rather than the one that scheduled the call.
    /// </summary>
    public void AnimationSequence()
    {
        completedAnimationSequenceNamed(currentState_);
    }


    #endregion

    #region Getter's and Setter's

    /// <summary>
    /// Front and back variants collapse to the same run or walk action, and any unlisted name falls
    /// back to Stand, so None is returned only if a case is added without setting animType.
    /// </summary>
    private sc_kPetActionType getAnimationTypeByName(string pAnimation)
    {
        sc_kPetActionType animType = sc_kPetActionType.sc_kPetActionTypeNone;
        switch (pAnimation)
        {
            case "Standing":
                animType = sc_kPetActionType.sc_kPetActionTypeStand;
                break;
            case "Sitting":
                animType = sc_kPetActionType.sc_kPetActionTypeSit;
                break;
            case "Sleeping":
                animType = sc_kPetActionType.sc_kPetActionTypeSleep;
                break;
            case "Kneading":
                animType = sc_kPetActionType.sc_kPetActionTypeKnead;
                break;
            case "Sniffing":
                animType = sc_kPetActionType.sc_kPetActionTypeSniff;
                break;
            case "Eating":
                animType = sc_kPetActionType.sc_kPetActionTypeEat;
                break;

            case "Run Back":
                animType = sc_kPetActionType.sc_kPetActionTypeRun;
                break;

            case "Walk Back":
                animType = sc_kPetActionType.sc_kPetActionTypeWalk;
                break;

            case "Run Front":
                animType = sc_kPetActionType.sc_kPetActionTypeRun;
                break;
                
            case "Walk Front":
                animType = sc_kPetActionType.sc_kPetActionTypeWalk;
                break;

            default:
                animType = sc_kPetActionType.sc_kPetActionTypeStand;
                break;
        }

        return animType;
    }


    // @description Accesor method for  animalType
    public void setAnimalType(sc_kAnimalType animType) { animalType_ = animType; }

    // @description Accesor method for  animalType
    public sc_kAnimalType getAnimalType() { return animalType_; }

    // @description Mutator method for path_.ccbi File Without suffix ex: " .ccbi "
    public void setPath(string path) { path_ = path; }

    // @description path to the .png and plist files
    public string getPath() { return path_; }

    /// <summary>
    /// The key stored here decides in changeState whether the state is played or skipped.
    /// </summary>
    public void setStoreKey(string storeKey)
    {
        storeKey_ = storeKey;
    }

    public string getStoreKey()
    {
        return storeKey_;
    }

    /// <summary>
    /// Must be set before any pet state is played, because SwitchAnimationNodeDirection reads the
    /// parent's children without a null check.
    /// </summary>
    public void setParentRef(SCUIAnimal reff) { parentRef_ = reff; }
    #endregion
}
