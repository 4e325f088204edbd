using UnityEngine;
using UnityEngine.UI;

public class StarBrustAnim : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		RotateSunBurst ();
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void RotateSunBurst ()
	{

		// Needs an Image on this object. Rotation and scale share the same 10-second ping-pong, so
		// the burst spins while shrinking to half size, then comes back.
		LeanTween.rotate (gameObject.GetComponent<Image> ().rectTransform, 360, 10).setLoopPingPong (-1);
		LeanTween.scale (gameObject, new Vector2 (.5f, .5f), 10).setLoopPingPong (-1);
	}
}
