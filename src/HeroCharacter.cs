/*
 * Shows full-screen hero reveal animations over a black backdrop. Awake hides every picture,
 * shadow and the backdrop and wires the close buttons, and it must run before the static entry
 * points because they go through instance. EarnHero slides a hero picture in from the right and
 * its shadow from the left, waits for a close click, then slides both back out. ChangeHero slides
 * in the current character's picture, holds it briefly and hides it. m_State reads Play while
 * either animation runs and returns to Stop when it ends.
 */
using UnityEngine;
using System.Collections;

public class HeroCharacter : MonoBehaviour {
	public static HeroCharacter instance;
	public enum ChangeState{Play,Stop};
	public ChangeState m_State;
	public UISprite[] m_HeroPic;
	public GameObject[] m_HeroShadowPic;
	public GameObject[] m_CloseBtn;
	public GameObject m_BlackBG;
	public AnimationCurve m_Curve;
	public AnimationCurve m_BackCurve;

	bool m_Close;
	/// <summary>
	/// Index of the hero being shown, set by EarnHero and read by EShow on later frames.
	/// </summary>
	int m_Number = -1;

	void Awake () {
		instance = this;
		instance.m_BlackBG.SetActive (false);
		for (int i=0; i<m_HeroPic.Length; i++) {
			if (m_HeroPic[i] != null) {
				m_HeroPic[i].SetActive(false);
			}
		}
		for (int i=0; i<m_HeroShadowPic.Length; i++) {
			if (m_HeroShadowPic[i] != null) {
				m_HeroShadowPic[i].SetActive(false);
			}
		}
		for (int i=0; i<m_CloseBtn.Length; i++) {
			UIEventListener.Get (m_CloseBtn[i]).onClick = OnClickClose;
		}
		m_State = ChangeState.Stop;
	}

	void OnClickClose (GameObject go) {
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		m_Close = true;
		// Besides ending the reveal, the click also hands control back through GetHero on the game
		// control.
		PxTapGameControl.instance.GetHero ();
	}

	public static void EarnHero (int i_chnumber) {
		instance.m_State = ChangeState.Play;
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("EranHero");
		instance.m_Close = false;
		instance.m_Number = i_chnumber;
		int w = Screen.width;
		instance.m_HeroPic [i_chnumber].transform.localPosition = new Vector3 (w, 0, 0);
		instance.m_HeroShadowPic [i_chnumber].transform.localPosition = new Vector3 (-w, 0, 0);
		instance.m_HeroPic [i_chnumber].SetActive (true);
		instance.m_HeroShadowPic [i_chnumber].SetActive (true);
		instance.m_BlackBG.SetActive (true);
		instance.StartCoroutine (instance.EShow ());
	}

	IEnumerator EShow () {
		// i counts down from 1 at 1.1 per second, so the slide-in takes about 0.9 seconds.
		float i = 1;
		while (i >= 0) {
			yield return new WaitForEndOfFrame ();
			// The offset shrinks to zero, so both pictures come to rest centered. With a width of
			// 1080, i of 0.5 and a curve value of 1, the offset is 540.
			m_HeroShadowPic [m_Number].transform.localPosition = new Vector3 (-i * Screen.width * m_Curve.Evaluate (i), 0, 0);
			m_HeroPic [m_Number].transform.localPosition = new Vector3 (i * Screen.width * m_Curve.Evaluate (i), 0, 0);
			i -= Time.deltaTime * 1.1f;
		}
		// Holds here until OnClickClose sets m_Close; EarnHero resets it to false before starting.
		while (!m_Close) {
			yield return null;
		}
		// j runs from 0 to 1 over about one second. The signs are swapped from the slide-in, so
		// each picture leaves on the side opposite to where it entered.
		for (float j=0; j<=1;) {
			m_HeroShadowPic [m_Number].transform.localPosition = new Vector3 (Screen.width * m_BackCurve.Evaluate (j), 0, 0);
			m_HeroPic [m_Number].transform.localPosition = new Vector3 (-Screen.width * m_BackCurve.Evaluate (j), 0, 0);
			yield return new WaitForEndOfFrame ();
			j += Time.deltaTime;
		}
		instance.m_HeroPic [m_Number].SetActive (false);
		instance.m_HeroShadowPic [m_Number].SetActive (false);
		m_BlackBG.SetActive (false);
		m_State = ChangeState.Stop;
	}

	public static void ChangeHero () {
		instance.m_State = ChangeState.Play;
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget ("ChangeHero");
		int w = Screen.width;
		instance.m_HeroPic [PxTapGameControl.instance.m_Character].transform.localPosition = new Vector3 (w, 0, 0);
		instance.m_HeroPic [PxTapGameControl.instance.m_Character].SetActive (true);
		instance.m_BlackBG.SetActive (true);
		instance.StartCoroutine (instance.CShow ());
	}

	IEnumerator CShow () {
		float i = 1;
		while (i >= 0) {
			yield return new WaitForEndOfFrame ();
			m_HeroPic [PxTapGameControl.instance.m_Character].transform.localPosition = new Vector3 (i * Screen.width * m_Curve.Evaluate (i), 0, 0);
			i -= Time.deltaTime * 1.1f;
		}
		// Unlike EShow, this does not wait for a click and holds for half a second instead.
		yield return new WaitForSeconds (0.5f);
		m_HeroPic [PxTapGameControl.instance.m_Character].SetActive (false);
		m_BlackBG.SetActive (false);
		m_State = ChangeState.Stop;
	}
}
