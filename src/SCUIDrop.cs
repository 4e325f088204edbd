using UnityEngine;
using UnityEngine.UI;

public class SCUIDrop : MonoBehaviour {

    /// <summary>
    /// The count label.
    /// </summary>
    public Text countLabel;

    /// <summary>
    /// The image.
    /// </summary>
    public SpriteRenderer image;

    /// <summary>
    /// Sets the image.
    /// </summary>
    /// <param name="imagePath">Image path.</param>
    public void SetImage (string imagePath) {
        image.sprite = SCUtil.LoadSprite (imagePath);
    }


    public void consumedItemsAnimation (int consumptionCount, Vector2 position) {

        // Starts 150 units above the given point.
        position = new Vector2 (position.x, position.y + 150);
        gameObject.transform.position = position;


        // Drops 75 units over 0.6 seconds, then destroys itself. Each drop is single-use.
        LeanTween.moveY (gameObject, position.y - 75, 0.6f).setOnComplete (delegate() {
            consumedAnimationCallback ();
        }
        );

    }

    void consumedAnimationCallback () {
        Destroy (gameObject);
    }

}
