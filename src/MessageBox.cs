/*
 * Shows a popup with a title, a message and an optional reward sprite, all through one static
 * instance that Awake captures. MakeToast fills that instance's text fields. When an item key is
 * given, it loads a sprite from Resources under RewardItems/ and shows it. It also records whether
 * closing should quit the application. RemovePopup asks the popup manager to drop the current
 * popup, then quits if that flag was set. MakeToast needs a prior Awake, since it reads instance
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class MessageBox : SCBasePopUp
{

		private static MessageBox instance;
		private bool isRecovery;

		[SerializeField]
		private Text MessageText;
		[SerializeField]
		private Text TitleText;
		public Image ItemImage;


		void Awake ()
		{

				// Only the first MessageBox to wake becomes the shared instance; later ones leave
				// it unchanged.
				if (instance == null) {
						instance = this;
				}
    
		}


		public static MessageBox MakeToast (string title, string message, string itemKey, bool isRecovery = false)
		{
	// Any exception while filling fields is logged by message and swallowed, so the instance is
	// still returned with whatever was set before the throw.
	try{
			Debug.Log ("FDV a");
				instance.TitleText.text = title;
			Debug.Log ("FDV b");

				instance.MessageText.text = message;
			Debug.Log ("FDV c");

                instance.ItemImage.enabled = false;
			Debug.Log ("FDV d");

                // A null, empty or "default" key keeps the image hidden; any other key is loaded
                // as the sprite at RewardItems/<key>.
                if (!string.IsNullOrEmpty (itemKey) && !itemKey.Equals ("default")) {
						Debug.Log ("FDV e "+itemKey);

                        Sprite temp = Resources.Load<Sprite> ("RewardItems/" + itemKey);
			Debug.Log ("Load Ho gae");
			if (temp != null) {
					Debug.Log ("Sprite not null");
			}
			if (instance.ItemImage == null) {
					Debug.Log ("Imaage nul");			
			}
			Debug.Log ("FDV k");
						instance.ItemImage.sprite = temp;
			Debug.Log ("FDV f");

						instance.ItemImage.enabled = true;
			Debug.Log ("FDV g");

				} else {
			Debug.Log ("FDV h");

						instance.ItemImage.enabled = false;
			Debug.Log ("FDV i");
				}

			Debug.Log ("FDV j");

				instance.isRecovery = isRecovery;
			Debug.Log ("FDV k");

		}catch(Exception e){
	Debug.Log("FDV MakeToast "+ e.Message);
		}

	Debug.Log ("FDV l");

				return instance;


		}

		public void RemovePopup ()
		{
				SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
				// The flag is cleared before quitting so a reused instance does not quit again on
				// its next close.
				if (isRecovery) {
						isRecovery = false;
						Application.Quit ();
				}
		}

}
