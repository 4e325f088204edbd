/*
 * Animates a walking character using two Spine skeletons, one facing front and one facing back,
 * and only the skeleton that changeState needs is active at a time. A named state picks the
 * skeleton and the looping animation to play on track 0. When random idle play is on, each
 * completed animation cycle picks a next state from a weighted name map filled by
 * addIdleAnimation. A bubble node can show the thumbnail of an item above the character.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;

public class SCWalkAnimationUI:MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so getInstance returns the instance that woke last.
    /// </summary>
    static SCWalkAnimationUI scWalkAnimationUI;

    bool loopRandomIdleAnim_;
    ELMap idleAnimProbMap_;

    public SkeletonAnimation animationManagerFrontCharacter;
    public SkeletonAnimation animationManagerBackCharacter;

    public MeshRenderer frontCharacterMesh;
    public MeshRenderer backCharacterMesh;

    public GameObject bubbleNode_;
    public SpriteRenderer itemSprite_;

    void Awake()
    {
        scWalkAnimationUI = this;
    }
    
    /// <summary>
    /// Gives both meshes the same sorting order, so switching skeletons keeps the character's
    /// depth.
    /// </summary>
    public void ReOrder(int index)
    {
        frontCharacterMesh.sortingOrder = index;
        backCharacterMesh.sortingOrder = index;
    }

    // Use this for initialization
    void Start()
    {
        // The completion handler is only hooked when both skeletons and their states exist;
        // otherwise random idle play never advances.
        if (animationManagerFrontCharacter != null && animationManagerBackCharacter != null && (animationManagerFrontCharacter.state != null) && (animationManagerBackCharacter.state != null))
        {
            animationManagerFrontCharacter.state.Complete += completedAnimationSequenceNamed;
            animationManagerBackCharacter.state.Complete += completedAnimationSequenceNamed;
        }
    }

    public static SCWalkAnimationUI getInstance()
    {
        return scWalkAnimationUI;
    }

    public void walkPressed()
    {

    }
    public void setTouchAble(bool touchAble)
    {
    }

    /// <summary>
    /// Leaves the bubble unchanged when the item id is empty or has no thumbnail path;
    /// hideBubbleNode turns it off again.
    /// </summary>
    public void showBubbleNode(string itemId)
    {
        if (itemId != "")
        {
            string tName = SCUtil.getThumnailImagePath(itemId);
            if (tName != "")
            {
                bubbleNode_.SetActive( true);
                itemSprite_.sprite = Resources.Load<Sprite>(tName);
                
            }
        }
    }
    public void hideBubbleNode()
    {
        bubbleNode_.SetActive(false);
    }

    /// <summary>
    /// Spine calls this each time an animation cycle completes, including every loop of a looping
    /// animation, so enabled idle play can switch state on any cycle. An empty pick keeps the
    /// current animation.
    /// </summary>
    public void completedAnimationSequenceNamed(TrackEntry trackEntry)
    {
        if (loopRandomIdleAnim_ == true && idleAnimProbMap_ != null)
        {
            String animName = SCUtil.getByProbability(idleAnimProbMap_);
            if (animName != "")
            {
                changeState(animName);
            }
        }
    }

    /// <summary>
    /// Names other than these five leave the character as it is. "Happy" and "Sad" share one
    /// animation and need an SCWalkCharacterUI on the same object, which is told the character is
    /// going.
    /// </summary>
    public void changeState(string state)
    {
        switch (state)
        {
            case "WalkBack":
                {
                    animationManagerBackCharacter.gameObject.SetActive(true);
                    animationManagerFrontCharacter.gameObject.SetActive(false);
                    animationManagerBackCharacter.AnimationState.SetAnimation(0, "walk", true);

                    break;
                }

            case "WalkFront":
                {
                    animationManagerBackCharacter.gameObject.SetActive(false);
                    animationManagerFrontCharacter.gameObject.SetActive(true);
                    animationManagerFrontCharacter.AnimationState.SetAnimation(0, "walk_wavy", true);

                    break;
                }

            case "Happy":
            case "Sad":
                {
                    SCWalkCharacterUI parent = this.GetComponent<SCWalkCharacterUI>();
                    animationManagerBackCharacter.gameObject.SetActive(false);
                    animationManagerFrontCharacter.gameObject.SetActive(true);
                    animationManagerFrontCharacter.AnimationState.SetAnimation(0, "animation2", true);
                    parent.characterGoing();
                    break;
                }

            case "Idle":
                {
                    animationManagerBackCharacter.gameObject.SetActive(false);
                    animationManagerFrontCharacter.gameObject.SetActive(true);
                    animationManagerFrontCharacter.AnimationState.SetAnimation(0, "breath_idle", true);
                    break;
                }

            default:
                return;
        }
    }

    public void enableRandomIdleAnimPlay(bool enable)
    {
        loopRandomIdleAnim_ = enable;
    }

    /// <summary>
    /// Empty names and probabilities of 0 or below are ignored. The map is created on first use,
    /// and probability defaults to 100.
    /// </summary>
    public void addIdleAnimation(String animName, double probability = 100)
    {
        if (animName == "" || probability <= 0) { return ;}

        if (idleAnimProbMap_ == null)
        {
            idleAnimProbMap_ = new ELMap();
        }

        idleAnimProbMap_.setKeyValue(animName, new ELDouble(probability));
    }
}
