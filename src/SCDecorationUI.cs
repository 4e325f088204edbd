/*
 * Stores a reference to its own component at Start and clears the decoration delegate, and hands
 * that reference back from getInstance; its other two handlers have empty bodies.
 */
using UnityEngine;
using System;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SCDecorationUI:MonoBehaviour
{
    SCDecorationUI scDecorationUi;

    SCUIDecoration delegate_;

	void Start ()
    {
        delegate_ = null;
        scDecorationUi = this;
    }
   
    SCDecorationUI getInstance(String ccbiName,String path)
    {
        return scDecorationUi;
    }
    void completedAnimationSequenceNamed(String name)
    {

    }

    public void changeState(string state)
    {

    }
}
