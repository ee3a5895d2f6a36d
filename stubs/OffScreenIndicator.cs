// Stand-in for Greyman's off-screen indicator: it keeps the tracked targets; drawing is a renderer's, so none.
using System.Collections.Generic;
using UnityEngine;

namespace Greyman
{
	public class OffScreenIndicator : MonoBehaviour
	{
		public List<Transform> targets = new List<Transform> ();

		public void AddIndicator (Transform target, int indicatorId)
		{
			Debug.Log ("Indicator " + indicatorId + " added for " + target.name);
			if (!targets.Contains (target))
				targets.Add (target);
		}

		public void RemoveIndicator (Transform target)
		{
			Debug.Log ("Indicator removed for " + target.name);
			targets.Remove (target);
		}
	}
}
