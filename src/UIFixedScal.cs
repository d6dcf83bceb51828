using UnityEngine;

public class UIFixedScal : MonoBehaviour
{
	private void Start()
	{
		float num = (float)Screen.width / (float)Screen.height;
		UIWidget component = base.GetComponent<UIWidget>();
		if (num >= 0.5625f)
		{
			num /= 0.5625f;
		}
		else
		{
			num = 0.5625f / num;
		}
		component.SetDimensions(Mathf.CeilToInt(component.localSize.x * num), Mathf.CeilToInt(component.localSize.y * num));
	}
}
