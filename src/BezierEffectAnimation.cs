/*
 * Moves one spawned icon along a spline and then destroys it. CreateBezierObject sets the sprite
 * and count label, starts a 30-second fallback destruction, and has LeanTween move the object
 * through a six-point path for two seconds after a one-second delay. Either the tween's completion
 * or the timer destroys the object, whichever comes first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BezierEffectAnimation : MonoBehaviour {

    Camera Cam;
    [SerializeField] Image bezierSprite;
    [SerializeField] Text bezierText;
    RectTransform CanvasRect;
    
    Vector3[] path;

    private delegate void onCompletedTweeningDelegate();
    private static onCompletedTweeningDelegate onCompletedTweening;
    private System.Action myAction;

    void Start()
    {
        onCompletedTweening = new onCompletedTweeningDelegate(Tweeingcompleted);

        if (Screen.width <= 800)
        {
            bezierSprite.rectTransform.sizeDelta = new Vector2(35, 35);
        }

        myAction = new System.Action(onCompletedTweening);
    }

    public void CreateBezierObject(RectTransform canvasRect_, Camera MainCam, Vector3 StartPos, Vector3 MidPos1, Vector3 MidPos2, Vector3 endPos, Sprite img = null,int txt = 1)
    {        
		StartCoroutine(DestroyGameObject());
        CanvasRect = canvasRect_;
        Cam = MainCam;
        bezierSprite.sprite = img;
        bezierText.text = txt.ToString();
        // The StartPos argument is replaced by the object's current position, which the handler
        // set when it spawned the object.
        StartPos = gameObject.transform.position;
        // Start and end are doubled because LeanTween's spline uses the first and last points as
        // control points, so the path still passes through both.
        path = new Vector3[] { StartPos, StartPos, MidPos1, MidPos2, endPos, endPos };
      
        if (gameObject != null)
        LeanTween.moveSpline(gameObject, path, 2.0f).setDelay(1.0f).setOnComplete(() =>
        {
            Tweeingcompleted();
        });
    }

    public void Tweeingcompleted()
    {
        if (gameObject != null)
            Destroy(gameObject); 
    }

	public IEnumerator DestroyGameObject(){
		yield return new WaitForSeconds(30f);
		if (this.gameObject != null) {
			Destroy (this.gameObject);
		}
	}

}
