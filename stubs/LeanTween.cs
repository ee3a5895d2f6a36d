// Stand-in for LeanTween: a small working replacement whose scale and color tweens run over frames.
using System;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
	Action onComplete;

	public LTDescr setOnComplete (Action action)
	{
		onComplete = action;
		return this;
	}

	internal LTDescr Run (UnityEngine.Object target, float time, Action<float> apply)
	{
		float elapsed = 0f;
		Action step = null;
		step = () =>
		{
			if (target == null)
				return;
			elapsed += Time.deltaTime;
			float k = time > 0f ? Math.Min (elapsed / time, 1f) : 1f;
			apply (k);
			if (k < 1f)
				Engine.Later (step);
			else if (onComplete != null)
				onComplete ();
		};
		Engine.Later (step);
		return this;
	}
}

public static class LeanTween
{
	public static LTDescr scale (GameObject gameObject, Vector3 to, float time)
	{
		Transform transform = gameObject.transform;
		Vector3 from = transform.localScale;
		return new LTDescr ().Run (gameObject, time, k => transform.localScale = from + (to - from) * k);
	}

	public static LTDescr color (RectTransform rectTransform, Color to, float time)
	{
		Graphic graphic = rectTransform.GetComponent<Graphic> ();
		if (graphic == null)
			return new LTDescr ();
		Color from = graphic.color;
		return new LTDescr ().Run (graphic, time, k => graphic.color = new Color (from.r + (to.r - from.r) * k, from.g + (to.g - from.g) * k, from.b + (to.b - from.b) * k, from.a + (to.a - from.a) * k));
	}
}
