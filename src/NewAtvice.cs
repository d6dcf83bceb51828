/*
 * Sorts the server's trophy and daily lists into four static groups by the first two characters of
 * each name. It shows a mask over the trophy, daily or friend button when an entry is waiting, and
 * opening a panel hides its mask. CheckAtvice is static but reads those groups and the instance,
 * so Awake and Start must have run first.
 */
using UnityEngine;
using System.Linq;
using ZallaDexLogin;
using DungeonStuff;
using DarkTonic.MasterAudio;

public class NewAtvice : MonoBehaviour {
	public static NewAtvice instance;
	public GameObject m_TrophyBtn;
	public GameObject m_TrophyPanel;
	public UISprite m_NewTrophyMask;
	public GameObject m_DailyBtn;
	public GameObject m_DailyPanel;
	public UISprite m_NewDailyMask;
	public GameObject m_FriendBtn;
	public GameObject m_FriendPanel;
	public UISprite m_NewFriendMask;

	public static Trophy[] Trophy;
	public static Trophy[] TeachTrophy;
	public static DailyMission[] Daily;
	public static DailyMission[] VIPTrophy;

	void Awake () {
		instance = this;
		UIEventListener.Get (m_TrophyBtn).onClick = OnOpenTrophyClick;
		UIEventListener.Get (m_DailyBtn).onClick = OnOpenDailyClick;
		UIEventListener.Get (m_FriendBtn).onClick = OnOpenFriendClick;
	}

	void Start () {
		// Each name needs at least two characters or the index throws. Names starting 'M1' go to
		// Trophy and names starting 'M8' go to TeachTrophy.
		Trophy = ZallaDexLogin.GameServer.Trophy.Where (x => x.TrophyName[0] == 'M' && x.TrophyName[1] == '1').ToArray ();
		TeachTrophy = ZallaDexLogin.GameServer.Trophy.Where (x => x.TrophyName[0] == 'M' && x.TrophyName[1] == '8').ToArray ();

		Daily = ZallaDexLogin.GameServer.Daily.Where (x => x.TrophyName[0] == 'D' && x.TrophyName[1] == '1').ToArray ();
		VIPTrophy = ZallaDexLogin.GameServer.Daily.Where (x => x.TrophyName[0] == 'D' && x.TrophyName[1] == 'V').ToArray ();
		CheckAtvice ();

		// Only the first 'DV' entry decides VIP, so the group must not be empty. Otherwise isVIP
		// is only clamped to at least 0, so a positive value set elsewhere stays.
		if (VIPTrophy[0].achieved || VIPTrophy[0].collected) {
			for (int i = 0; i < PxTapGameControl.instance.m_VipIcon.Length; i++) {
				PxTapGameControl.instance.m_VipIcon[i].SetActive(true);
			}
			PXSave.instance.isVIP = 1;
		} else {
			for (int i = 0; i < PxTapGameControl.instance.m_VipIcon.Length; i++) {
				PxTapGameControl.instance.m_VipIcon[i].SetActive(false);
			}
			PXSave.instance.isVIP = Mathf.Max((int)PXSave.instance.isVIP, 0);
		}
	}

	void OnOpenFriendClick(GameObject go) {
		m_NewFriendMask.SetActive (false);
		m_FriendPanel.SetActive (true);
	}

	void OnOpenTrophyClick(GameObject i_go) {
		m_NewTrophyMask.SetActive (false);
		m_TrophyPanel.SetActive (true);
	}

	void OnOpenDailyClick(GameObject i_go) {
		m_NewDailyMask.SetActive (false);
		m_DailyPanel.SetActive (true);
	}

	public static void CheckAtvice() {
		for (int i = 0; i < Daily.Length; i++) {
			// Stops at the first achieved but uncollected entry, and shows nothing while the panel
			// is open. The sound plays only when the mask was hidden, so repeated checks stay
			// quiet.
			if (Daily[i].achieved && !Daily[i].collected && !instance.m_DailyPanel.activeSelf) {
				if (!instance.m_NewDailyMask.gameObject.activeInHierarchy) {
					instance.m_NewDailyMask.SetActive(true);
					MasterAudio.PlaySoundAndForget("NewMail");
				}
				break;
			}
		}

		for (int i = 0; i < Trophy.Length; i++) {
			if (Trophy[i].achieved && !Trophy[i].collected && !instance.m_TrophyPanel.activeSelf) {
				if (!instance.m_NewTrophyMask.gameObject.activeInHierarchy) {
					instance.m_NewTrophyMask.SetActive(true);
					MasterAudio.PlaySoundAndForget("NewMail");
				}
				break;
			}
		}

		// Unlike the two loops above, a friend with friendship 0 sets the mask and plays the sound
		// even when the mask is already showing.
		for (int i = 0; i < ZallaDexLogin.GameServer.FriendList.Length; i++) {
			if (instance.m_FriendPanel.activeSelf) break;
			if (ZallaDexLogin.GameServer.FriendList[i].friendship == 0) {
				instance.m_NewFriendMask.SetActive(true);
				MasterAudio.PlaySoundAndForget("NewMail");
				break;
			}
		}
	}
}
