/*
 * Shows a title and text, and pressing accept destroys the whole dialog object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace lansaLor.Dialogues
{
	public class DialogueBox : MonoBehaviour {

		public Text titleTxt;
		public Text descTxt;
		public Button acceptBtn;

		public void ShowDialogueBox(string _title, string _description)
		{
			titleTxt.text = _title;
			descTxt.text = _description;
			// Clearing first keeps a single Accept listener when the box is shown again.
			acceptBtn.onClick.RemoveAllListeners ();
			acceptBtn.onClick.AddListener(()=> {Accept();});
		}

		private void Accept() {
			Destroy (this.gameObject);
		}
	}
}
