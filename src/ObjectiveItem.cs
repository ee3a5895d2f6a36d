/*
 * Animates one objective entry: on enable it tweens its colour, scales its panel up and starts a
 * coroutine that types the objective text one letter every speedOfAnim seconds; on disable it
 * scales the panel back down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveItem : MonoBehaviour
{
	public Color myColor;
	public GameObject mainObj;
	public Text textObjective;

	public string myObjective=string.Empty;
	public float speedOfAnim=0.01f;

	private void OnEnable()
	{
		LeanTween.color (this.GetComponent<RectTransform> (), myColor, speedOfAnim);
		LeanTween.scale (mainObj,Vector3.one,speedOfAnim);
		StartCoroutine (typeObjective ());
	}
	private void OnDisable()
	{
		LeanTween.scale (mainObj,Vector3.zero,speedOfAnim);
	}
	IEnumerator typeObjective(){

		// Clearing first makes each enable retype from an empty label instead of appending to the
		// previous text.
		textObjective.text=string.Empty;
		foreach (char letter in myObjective) {
			textObjective.text += letter;
			yield return new WaitForSeconds (speedOfAnim);
		}

		StopCoroutine (typeObjective ());
	}

	public void setObjetive(string obj){
		myObjective = obj;
	}
}
