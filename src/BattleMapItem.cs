/*
 * A battle map whose ground scrolls with the distance moved; CloseMap destroys the object instead
 * of hiding it.
 */
using UnityEngine;

// 戰鬥地圖
public class BattleMapItem : MonoBehaviour
{
	public int m_MapNumber;
	public Transform m_Ground;
	private float m_Height;

	public void OpenMap(UISprite i_scale)
	{
		m_Height = i_scale.height;
		gameObject.SetActive(true);
	}

	public void CloseMap()
	{
		Destroy(gameObject);
	}

	// 地面隨移動量捲動
	public void UpdateMap(float i_movement)
	{
		// With a height of 400, a movement of 950 wraps to 150, so the ground sits at -150.
		// OpenMap must set the height first.
		m_Ground.localPosition = new Vector3(0, -Mathf.Repeat(i_movement, m_Height), 0);
	}
}
