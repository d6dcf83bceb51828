using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Small NGUI helpers: set a widget's colour, text or sprite; scale and fade widgets over time.</summary>
public static class NguiUtil
{
	private static Dictionary<UIWidget, Coroutine> m_Tweens = new Dictionary<UIWidget, Coroutine>();

	public static void SetColor(UIWidget widget, Color color)
	{
		widget.color = color;
	}

	public static void SetText(UILabel label, string text)
	{
		label.text = text;
	}

	public static void SetSprite(UISprite sprite, string spriteName)
	{
		sprite.spriteName = spriteName;
	}

	/// <summary>Scales the widget towards scale, closing the gap at speed per second (at once if it is inactive).</summary>
	public static void TweenSize(UIWidget widget, float scale, float speed)
	{
		Play(widget, Size(widget, Vector3.one * scale, speed), () => widget.cachedTransform.localScale = Vector3.one * scale);
	}

	/// <summary>Shows the widget and raises its alpha from 0 to 1 over duration seconds.</summary>
	public static void FadeIn(UIWidget widget, float duration)
	{
		widget.alpha = 0f;
		widget.gameObject.SetActive(true);
		Play(widget, Fade(widget, 1f, duration), () => widget.alpha = 1f);
	}

	/// <summary>Lowers the widget's alpha to 0 over duration seconds, then hides it.</summary>
	public static void FadeOut(UIWidget widget, float duration)
	{
		Play(widget, Fade(widget, 0f, duration), () => { widget.alpha = 0f; widget.gameObject.SetActive(false); });
	}

	private static void Play(UIWidget widget, IEnumerator tween, System.Action end)
	{
		Coroutine running;
		if (m_Tweens.TryGetValue(widget, out running) && widget != null) widget.StopCoroutine(running);
		m_Tweens.Remove(widget);
		if (!widget.gameObject.activeInHierarchy) { end(); return; }
		m_Tweens[widget] = widget.StartCoroutine(tween);
	}

	private static IEnumerator Size(UIWidget widget, Vector3 target, float speed)
	{
		Transform t = widget.cachedTransform;
		while ((t.localScale - target).magnitude > 0.001f)
		{
			t.localScale = Vector3.Lerp(t.localScale, target, Mathf.Clamp01(speed * Time.deltaTime));
			yield return null;
		}
		t.localScale = target;
		m_Tweens.Remove(widget);
	}

	private static IEnumerator Fade(UIWidget widget, float target, float duration)
	{
		float start = widget.alpha;
		for (float time = 0f; time < duration; time += Time.deltaTime)
		{
			widget.alpha = Mathf.Lerp(start, target, time / duration);
			yield return null;
		}
		widget.alpha = target;
		if (target == 0f) widget.gameObject.SetActive(false);
		m_Tweens.Remove(widget);
	}
}
