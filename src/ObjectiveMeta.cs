/*
 * Shows and hides an objective panel with chained LeanTween scale tweens, and adds entries by
 * spawning ObjectiveItem prefabs that carry the given text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveMeta : MonoBehaviour {

	public GameObject MainObj;
	public GameObject titleObj;
	public GameObject objectiveItemPrefab;
	public GameObject _parentObj;
	public Toggle toggleObj;

	public float speedOfAnim=0.1f;

	private void Start()
	{
		MainObj.transform.localScale = Vector3.zero;
		titleObj.transform.localScale = Vector3.zero;
		MainObj.SetActive (false);
		titleObj.SetActive (false);

		toggleObj.isOn = true;
	}

	public void CreateItem(string objective){

		GameObject obj =Instantiate (objectiveItemPrefab);
		obj.GetComponent<ObjectiveItem> ().setObjetive (objective);

		// Passing false keeps the prefab's local layout relative to the new parent instead of its
		// world position.
		obj.transform.SetParent(_parentObj.transform, false);
	}

	public void OnMyValueChanged(bool isEnabled){
		// Showing grows the title first and activates the body only after that tween completes;
		// hiding reverses the order, deactivating each object once its shrink finishes.
		if (isEnabled) {
			titleObj.SetActive (true);
			LeanTween.scale (titleObj,Vector3.one,speedOfAnim).setOnComplete(()=>
				{
					MainObj.SetActive(true);
					LeanTween.scale (MainObj,Vector3.one,speedOfAnim);
				});

		} else {
			
			LeanTween.scale (MainObj,Vector3.zero,speedOfAnim).setOnComplete(()=>
				{
					MainObj.SetActive(false);
					LeanTween.scale (titleObj,Vector3.zero,speedOfAnim).setOnComplete(()=>
						{
						titleObj.SetActive(false);});
				});
			
		}
	}
}
