using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// On Start, picks count points at least minDistance apart in x 0..1000 and y -5000..0, then places
/// prefabs on them.
/// </summary>
public class PerlinGenerator : MonoBehaviour {
	[Header("Foliage and Bushes To Be Generated")]
	[SerializeField] private bool EnableFoliage;
	[SerializeField] private int FoliageFrequency;
	[SerializeField] private GameObject[] Foliage;

	[Header("Butterflies To Be Generated")]
	[SerializeField] private bool EnableButterflies;
	[SerializeField] private int ButterflyFrequency;
	[SerializeField] private GameObject[] Butterflies;

	[Header("Birds To Be Generated")]
	[SerializeField] private bool EnableBirds;
	[SerializeField] private int BirdsFrequency;
	[SerializeField] private GameObject[] Birds;

	int count;
	float x = 1000f;
	float y = -5000f;
	float minDistance = 500f;
	int maxTries = 100000;

	// Use this for initialization
	void Start () {
		
		count = FoliageFrequency+ButterflyFrequency+BirdsFrequency;
		FindVectorsRandomly (true);
		PlaceStuff ();
	}
	// Update is called once per frame
	void Update () {

	}

	List<Vector3> positions = new List<Vector3>();

	public void FindVectorsRandomly(bool UsePerlin){
		Vector3 newPosition;

		// Whether the chosen position is rejected
		bool invalidPosition = false;

		// Increment count until it meets required number of items in scene
		int i = 0;
		int tries = 0;

		// When count points spaced 500 apart do not fit the area, the search stops after
		// maxTries and fewer positions are found.
		while (i < count && tries++ < maxTries) {
			// Generate new random X and Y (Z = 0 always)

			newPosition = new Vector3
				(
					Random.value * x,
					Random.value * y,
					0
				);

			// Determine whether it needs to check perlin space
			if (UsePerlin) {
				invalidPosition = (!PerlinThinksItShouldBeThere (newPosition) || !CouldPlaceItThere (newPosition));
			} else {
				invalidPosition = !CouldPlaceItThere (newPosition);
			}

			// If position is rejected, try again
			if (invalidPosition)
				continue;

			// Position has been chosen, so add to list
			positions.Add (newPosition);

			// Increment index count
			i++;
		}
	}

	bool CouldPlaceItThere(Vector3 newPos){
		for (int i = 0; i < positions.Count; i++) {
			if (Vector3.Distance (positions [i], newPos) < minDistance) {
				return false;
			}
		}
		return true;
	}

	bool PerlinThinksItShouldBeThere(Vector3 newPos){
		//Generate the sample coordinates
		float scale= 8;
		// Maps both axes to 0..8. For example, x 500 becomes 4, and y -2500 becomes 4 because
		// negative over negative is positive.
		float xSample = (newPos.x / x) * scale;
		float ySample = (newPos.y / y) * scale;

		// Noise lies roughly in 0..1 and serves as the chance to keep the point, so items cluster
		// where noise is high.
		float noise = Mathf.PerlinNoise (xSample, ySample);

		// If we want to place something, do it relative to the noise at the vector
		if (Random.value <= noise)
			return true;
		
		return false;
	}

	/// <summary>
	/// Positions are used in order: foliage first, then butterflies, then birds. Disabled kinds
	/// still advance listCount, so the other kinds keep their slots. Items past the last position
	/// found are not placed.
	/// </summary>
	public void PlaceStuff(){
		// Write in the values for the foliage
		int listCount=0;
		for (int i = 0; i < FoliageFrequency && listCount < positions.Count; i++) {
			if (EnableFoliage) {
				
				// Pick random
				int index = Random.Range (0, Foliage.Length);

				// Create the object & translate to correct postion
				Object.Instantiate (Foliage [index]).transform.position = positions [listCount]; 
			}

			listCount++;
		}

		for (int i = 0; i < ButterflyFrequency && listCount < positions.Count; i++) {
			if (EnableButterflies) {

				// Pick random
				int index = Random.Range (0, Butterflies.Length);

				// Create the object & translate to correct postion
				Object.Instantiate (Butterflies [index]).transform.position = positions [listCount]; 
			}
				
			listCount++;
		}

		for (int i = 0; i < BirdsFrequency && listCount < positions.Count; i++) {
			if (EnableBirds) {

				// Pick random
				int index = Random.Range (0, Birds.Length);

				// Create the object & translate to correct postion
				Object.Instantiate (Birds [index]).transform.position = positions [listCount]; 
			}

			listCount++;
		}
	}
}
