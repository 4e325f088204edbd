/*
 * Controls the animated pet house prefab and its three food bowls, where each bowl has one
 * renderer for the bowl and another for the food in it. A bowl counts as placed when its bowl
 * renderer is enabled, and as filled when its food renderer is enabled as well. Bowls are always
 * taken and filled in the fixed order 1, 2, 3, so the enabled flags are the only record of bowl
 * state here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SCPetHouseAnimUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at whichever instance woke last.
    /// </summary>
    public static SCPetHouseAnimUI scAnim;

    SpriteRenderer houseImage_;

    [SerializeField]
    SpriteRenderer bowl1;
    [SerializeField]
    SpriteRenderer bowl1Food;
    [SerializeField]
    SpriteRenderer bowl2;
    [SerializeField]
    SpriteRenderer bowl2Food;
    [SerializeField]
    SpriteRenderer bowl3;
    [SerializeField]
    SpriteRenderer bowl3Food;

    SCUIPetHouse parentRef_;

    void Awake()
    {
        scAnim = this;
    }

    public static SCPetHouseAnimUI getInstance()
    {
        return scAnim;
    }
    public SpriteRenderer getHouseSprite()
    {
        return houseImage_;
    }

    public void changeState(string state)
    {
    }

    /// <summary>
    /// Hides the three bowl renderers but leaves the food renderers as they are, so the house
    /// starts with no placed bowls.
    /// </summary>
    public void updateBowls()
    {
        bowl1.enabled = false;
        bowl2.enabled = false;
        bowl3.enabled = false;
    }

    /// <summary>
    /// Shows the first hidden bowl, empty. For example, with bowl 1 shown and bowl 2 hidden, bowl 2
    /// is returned. When all three are already shown, nothing changes and None is returned.
    /// </summary>
    public sc_kPetBowl addPetBowl()
    {
        if (bowl1.enabled == false)
        {
            bowl1.enabled = true;
            bowl1Food.enabled = false;
            return sc_kPetBowl.sc_kPetBowl1;
        }
        if (bowl2.enabled == false)
        {
            bowl2.enabled = true;
            bowl2Food.enabled = false;
            return sc_kPetBowl.sc_kPetBowl2;
        }
        if (bowl3.enabled == false)
        {
            bowl3.enabled = true;
            bowl3Food.enabled = false;
            return sc_kPetBowl.sc_kPetBowl3;
        }

        return sc_kPetBowl.sc_kPetBowlNone;
    }

    /// <summary>
    /// True when some shown bowl has no food. Hidden bowls never count, even if their food renderer
    /// is off.
    /// </summary>
    public bool isEmptyBowlExist()
    {
        bool retVal = false;
        if (bowl1.enabled == true && bowl1Food.enabled == false)
        {
            retVal = true;
        }
        else if (bowl2.enabled == true && bowl2Food.enabled == false)
        {
            retVal = true;
        }
        else if (bowl3.enabled == true && bowl3Food.enabled == false)
        {
            retVal = true;
        }

        return retVal;
    }

    /// <summary>
    /// On bools, &amp; is a plain logical AND, so food can only show on a visible bowl; isVisible
    /// false with isFoodAvailable true hides both. An id other than the three bowls changes
    /// nothing.
    /// </summary>
    public void updateBowlForBowlId(bool isVisible, sc_kPetBowl bowl, bool isFoodAvailable)
    {
        if (bowl == sc_kPetBowl.sc_kPetBowl1)
        {
            bowl1.enabled = isVisible;
            bowl1Food.enabled = isVisible & isFoodAvailable;
        }
        else if (bowl == sc_kPetBowl.sc_kPetBowl2)
        {
            bowl2.enabled = isVisible;
            bowl2Food.enabled = isVisible & isFoodAvailable;
        }
        else if (bowl == sc_kPetBowl.sc_kPetBowl3)
        {
            bowl3.enabled = isVisible;
            bowl3Food.enabled = isVisible & isFoodAvailable;
        }
    }

    /// <summary>
    /// Fills the first shown empty bowl in order 1, 2, 3 and returns its id, or returns None and
    /// changes nothing.
    /// </summary>
    public sc_kPetBowl addFoodToEmptyBowl()
    {
        if (bowl1.enabled == true && bowl1Food.enabled == false)
        {
            bowl1Food.enabled = true;
            return sc_kPetBowl.sc_kPetBowl1;
        }
        else if (bowl2.enabled == true && bowl2Food.enabled == false)
        {
            bowl2Food.enabled = true;
            return sc_kPetBowl.sc_kPetBowl2;
        }
        else if (bowl3.enabled == true && bowl3Food.enabled == false)
        {
            bowl3Food.enabled = true;
            return sc_kPetBowl.sc_kPetBowl3;
        }
        return sc_kPetBowl.sc_kPetBowlNone;
    }
    public void setParentRef(SCUIPetHouse ref1)
    {
        parentRef_ = ref1;
    }
}
