/*
 * A treasure chest that Show flies across the screen for about ten seconds. A click pays coins
 * through SprayCGValue, plays a burst effect and hides the chest; hiding the object also stops the
 * flight coroutine.
 */
using UnityEngine;
using System.Collections;

// 飛行寶箱
public class FlyReward : MonoBehaviour
{
	private int m_Times;

	public void Init()
	{
		gameObject.SetActive(false);
	}

	public void Show(int i_times)
	{
		m_Times = i_times;
		gameObject.SetActive(true);
		StartCoroutine(Fly());
	}

	IEnumerator Fly()
	{
		// 10 秒飛過畫面
		for (float t = 0; t < 1; t += Time.deltaTime / 10f)
		{
			// t grows by deltaTime / 10 each frame, so the chest moves from x -500 to 500 at about
			// 100 units a second, at height 300.
			transform.localPosition = new Vector3(Mathf.Lerp(-500, 500, t), 300, 0);
			yield return null;
		}
		gameObject.SetActive(false);
	}

	// 點擊寶箱取得金幣: 當前魔物金錢的 10 倍, 雙倍時間內再乘倍數
	void OnClick()
	{
		// A monster money of 250 with times 2 pays 250 × 10 × 2 = 5000; Ceiling rounds any
		// fraction up.
		double _coin = System.Math.Ceiling(PxTapGameControl.instance.m_BossMoney * 10 * m_Times);
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		GFX _boom = ObjectPool.instance.GetObj<GFX>("RewardBoom");
		if (_boom != null)
		{
			_boom.Setup(transform.position);
		}
		SprayCGValue.instance.SetCoin(10, _coin, gameObject);
		gameObject.SetActive(false);
	}
}
