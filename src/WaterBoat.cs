using UnityEngine;
using System;


public class WaterBoat : MonoBehaviour
{


	public SpriteRenderer waterImage;
	void Start () {
		
	}
		
	public bool isMyTouch(Vector3 pixelPoint)
	{

		// Touch counts only where the sprite pixel under the point is opaque; the detection mode
		// picks which transparency check runs.
		sc_kTouchType touch_type = SCMainController.sharedMainController(true).getTouchDetectionType();
		bool is_transparent = true;
		if (touch_type == sc_kTouchType.sc_kTouchTypeGLReadPixel) {
			is_transparent = SCSettings.isTransparentWithSprite (waterImage, pixelPoint);
			SC.Log ("MoleMine Touching Transparent: " + is_transparent.ToString ());
		} else {
			
			String action = "mine";
			is_transparent = SCSettings.isTransparentWithSprite (waterImage, pixelPoint,action);
		}
		if (!is_transparent) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Hit test is the sprite's world-space bounding box, so transparent corners inside the bounds
	/// still count.
	/// </summary>
	public bool handleSingleTouchEvent(GridPoint modelPoint, Vector3 touchLocation)
	{
		// change from touch direct coordinates to world coordinates
		Vector3 touchPosition = Camera.main.ScreenToWorldPoint(touchLocation);
		// Z is set to the sprite's depth so the 2D bounds test ignores camera depth.
		Vector3 touchTranslatedPoint = new Vector3 (touchPosition.x, touchPosition.y, waterImage.bounds.center.z);
		return waterImage.bounds.Contains (touchTranslatedPoint);
	}
}
