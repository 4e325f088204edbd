/*
 * Exposes the most recently awakened instance statically and shows or hides a blocking object,
 * raising the view above its siblings when shown.
 */
using UnityEngine;

public class ELIndicatorView : MonoBehaviour {

    [SerializeField]
    private GameObject Bloking;

    static ELIndicatorView instance;

	// Use this for initialization
	void Awake () {
        instance = this;
	}
    public static ELIndicatorView getInstance()
    {
        return instance;
    }
    public void show()
    {
        // Drawn last among its siblings, so the blocker renders over them.
        transform.SetAsLastSibling();
        Bloking.SetActive(true);
    }
    public void dismiss()
    {
        Bloking.SetActive(false);
    }
}
