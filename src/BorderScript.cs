/*
 * Clears a space flag when any 2D trigger enters and sets it on exit; SetSelected shows or hides
 * the base sprite.
 */
using UnityEngine;

public class BorderScript : MonoBehaviour {

	public SpriteRenderer BaseTile;

	public bool haveEnoughSpace;

	void Start () {
		haveEnoughSpace = true;
	}

	public void SetSelected(bool status)
	{
		BaseTile.enabled = status;
	}

	void OnTriggerEnter2D(Collider2D other){
		haveEnoughSpace = false;
	}

	void OnTriggerExit2D(Collider2D other){
		haveEnoughSpace = true;
	}
}
