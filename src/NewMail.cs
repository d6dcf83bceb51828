/*
 * Shows a mask on the mail button when the server's mail list has an unread item; CheckMail asks
 * the server and OnMailUpdate reacts.
 */
using UnityEngine;

using DungeonStuff;
using DarkTonic.MasterAudio;

public class NewMail: MonoBehaviour {
	public static NewMail instance;
	public UISprite m_NewMailMask;
	public GameObject m_MailPanel;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// NGUI calls this on both press and release; only the release hides the mask.
	/// </summary>
	void OnPress(bool pressed) {
		if (pressed) return;
		m_NewMailMask.SetActive (false);
	}

	public static void CheckMail() {
		ZallaDexLogin.GameServer.getMail (OnMailUpdate);
	}

	public static void OnMailUpdate(string error, string message) {
		if (IsMailNoRead()) {
			// When the panel is already open, turning it off and on makes Unity rerun its enable
			// callbacks instead of showing the mask.
			if (instance.m_MailPanel.activeInHierarchy) {
				instance.m_NewMailMask.SetActive (false);
				instance.m_MailPanel.SetActive(false);
				instance.m_MailPanel.SetActive (true);
			} else {
				instance.m_NewMailMask.SetActive (IsMailNoRead());
				if (IsMailNoRead())
					MasterAudio.PlaySoundAndForget ("NewMail");
			}
		}
	}

	static bool IsMailNoRead() {
		for (int i = 0; i < ZallaDexLogin.GameServer.Mail.Length; i++) {
			if (!ZallaDexLogin.GameServer.Mail[i].isRead) {
				return true;
			}
		}
		return false;
	}
}
