/*
 * Sets a language menu cell's image sprite by whether its code matches the selected language.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCMenuLanguageCell : MonoBehaviour {
	public int code;
    public Sprite Checkedimage; 
    public Sprite UncheckedImage; 
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void UpdateCell(int SelectedLanguage)
    {
        // The matching cell gets the UncheckedImage sprite; every other cell gets Checkedimage.
        if (code == SelectedLanguage)
        {
            this.gameObject.GetComponent<Image>().sprite = UncheckedImage;
        }
        else
        {
            this.gameObject.GetComponent<Image>().sprite = Checkedimage;
        }
    }
}
