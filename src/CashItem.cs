/*
 * A button that spends one cash item on the server; when the answer comes, it sets the matching
 * skill's end time on PxTapGameControl from server time.
 */
using System;
using DarkTonic.MasterAudio;
using UnityEngine;
using ZallaDexLogin;

// 現金技能: 用掉一個道具 (伺服器上的 m_ItemID), 它的時間從現在開始 (OtherItemField 倒數).
// m_Skill: 0 自動點擊 (2 分鐘), 1 夥伴不死, 2 BakemonoTonTon, 3 自動通關 (各 1 天).
// 每日魔王的獎盃給的同一道具 (伺服器上以其編號 m_ItemID 去掉 s, 如 101) 一起算, 先用.
public class CashItem : MonoBehaviour
{
	public string m_ItemID;
	public int m_Skill;
	public UILabel m_Count;

	void Start()
	{
		UIEventListener.Get(gameObject).onClick = OnUse;
	}

	void OnEnable()
	{
		// The shown count adds the item's own stock and the stock under its number without the s.
		m_Count.text = "x" + (GameServer.ItemList[m_ItemID].AsInt + GameServer.ItemList[Number].AsInt);
	}

	string Number { get { return m_ItemID.TrimEnd('s'); } }

	void OnUse(GameObject i_go)
	{
		MasterAudio.PlaySoundAndForget("Click");
		Loading.WaitShow();
		// Loading stays up until OnUsed runs.
		GameServer.itemQuery(new ItemQuery(ItemAction.use, GameServer.ItemList[Number].AsInt > 0 ? Number : m_ItemID, 1), OnUsed);
	}

	void OnUsed(string error, string message)
	{
		Loading.Hide();
		// The count is re-read from GameServer.ItemList whether or not the use failed.
		OnEnable();
		if (error != null) return;
		PxTapGameControl.SaveSoon();
		PxTapGameControl _game = PxTapGameControl.instance;
		DateTime _end = GameServer.ServerTime.AddMilliseconds(m_Skill == 0 ? 120000 : 86400000);
		// Any m_Skill other than 0, 1 or 2 sets the auto-clearance time.
		if (m_Skill == 0) _game.m_CashSkillTouchOverTime = _end;
		else if (m_Skill == 1) _game.m_CashSkillPetNotDeathOverTime = _end;
		else if (m_Skill == 2) _game.m_CashSkillBakemonoTonTonOverTime = _end;
		else _game.m_CashSkillAutoClearanceTime = _end;
		// Reopens the item field so it shows the new end time.
		_game.m_Clontrol.m_OtherItemField.OpenUI();
	}
}
