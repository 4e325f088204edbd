/*
 * Holds inspector references to a count label, lock image and cell background.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCOperationsReff : MonoBehaviour {

	public Text countLabel;
	public Image LockImage;
	public Image BGCell;
}
