/*
 * On start, enlarges the attached widget by the ratio between screen aspect and 0.5625, a factor
 * always at least one.
 */
using UnityEngine;

public class UIFixedScal : MonoBehaviour
{
	private void Start()
	{
		float scale = (float)Screen.width / (float)Screen.height;
		UIWidget widget = base.GetComponent<UIWidget>();
		if (scale >= 0.5625f)
		{
			scale /= 0.5625f;
		}
		else
		{
			scale = 0.5625f / scale;
		}
		widget.SetDimensions(Mathf.CeilToInt(widget.localSize.x * scale), Mathf.CeilToInt(widget.localSize.y * scale));
	}
}
