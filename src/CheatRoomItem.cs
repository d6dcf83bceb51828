/*
 * Renders one row of the custom-room list from a room's JSON and lets the player join that room by
 * tapping it. Setup fills the labels and caches the JSON. On release, OnPress reads that cached
 * data: it joins directly when host is 1 or the host id is in the friend list, and otherwise
 * offers a friend request that runs through OnAddHost and then OnInviteSent. The sprite, its scale
 * and its colors are read lazily on first use, and a drag between press and release cancels the
 * tap.
 */
using UnityEngine;
using SimpleJSON;
using System.Linq;
using DarkTonic.MasterAudio;


public class CheatRoomItem : MBehaviour {
	
	public UILabel availLable, roundLabel, timeLabel, swapTimeLabel, playerCountLabel;
	public UISprite dim;
	
	UISprite mySprite;
	bool isDragged;
	float origSize;
	Color origColor, greyColor;
	
	bool toGetSprite = true;
	
	UISprite _mySprite {
		get {
			if(toGetSprite) GetSprite();
			return mySprite;
		}
	}
	
	void Awake () {
		if(toGetSprite) GetSprite();
	}
	
	JSONClass data;
	public void Setup (JSONClass json) {
		data = json;
		availLable.text = TextLocalization.Language.text(json["host"].AsInt == 1 ? "public" : "private");
		switch(json["roomType"].AsInt) {
		case 21: roundLabel.text = TextLocalization.Language.text("1game");
			break;
		case 22: roundLabel.text = TextLocalization.Language.text("2game");
			break;
		case 23: roundLabel.text = TextLocalization.Language.text("4game");
			break;
		}
		timeLabel.text = TextLocalization.Language.text((string)(json["timeLimit"]) + "sec");
		// The n1..n4 keys mark occupied seats. An n4 entry means the room is full, so the row is
		// dimmed and its collider turned off so it can't be tapped. Otherwise the first missing
		// key among n2 and n3 sets how many players are still needed.
		if(json["n4"] != null) {
			dim.enabled = true;
			collider.enabled = false;
			playerCountLabel.text = TextLocalization.Language.text("fullRoom");
		}
		else {
			dim.enabled = false;
			collider.enabled = true;
			if(json["n2"] == null) playerCountLabel.text = TextLocalization.Language.text("need3");
			else if(json["n3"] == null) playerCountLabel.text = TextLocalization.Language.text("need2");
			else playerCountLabel.text = TextLocalization.Language.text("need1");
		}
		
		// Bit 2 of mode is the flag CustomizeMatch.Confirm sets when rule 1 is chosen. For
		// example, mode 3 gives 3 & 2 = 2 and shows the label, while mode 1 hides it.
		swapTimeLabel.enabled = (json["mode"].AsInt & 2) == 2;
		SetActive(true);
	}
	
	void GetSprite () {
		// Cleared before _mySprite is read below, because that getter calls back into this method
		// while the flag is still true.
		toGetSprite = false;
		mySprite = GetComponent<UISprite>();
		origSize = transform.localScale.x;
		origColor = _mySprite.color;
		// Half brightness and fully opaque, e.g. (1, 0.8, 0.6, a) becomes (0.5, 0.4, 0.3, 1).
		greyColor = new Color(origColor.r * 0.5f, origColor.g * 0.5f, origColor.b * 0.5f, 1f);
	}
	
	void OnDrag (Vector2 delta) {
		if(!isDragged) _mySprite.color = origColor;
		isDragged = true;
	}
	
	public void OnPress (bool pressed) {
		if(pressed) {
			_mySprite.color = greyColor;
			isDragged = false;
			return;
		}
		// A release after a drag counts as a scroll, so the join logic is skipped; OnDrag has
		// already restored the color.
		if(isDragged) return;
		_mySprite.color = origColor;
		MasterAudio.PlaySoundAndForget("Click");
		if(data["n4"] == null) {
			int host = data["host"].AsInt;
			MjGameControl.host = host;
			MainHall.MjTitleUIPlus = swapTimeLabel.enabled;
			if(host == 1) {
				MjGameControl.PrepareMultiplayer(GameMode.CustomMatch);
				MainHall.godMode = 3;
				MjGameControl.instance.cheatControl.SwitchToMulti();

				MjGameControl.instance.JoinGame(data);
			}
			else if(ZallaDexLogin.GameServer.FriendList.Any(friend => friend.id == host)) {
				MjGameControl.PrepareMultiplayer(GameMode.CustomMatch);
				MainHall.godMode = 3;
				MjGameControl.instance.cheatControl.SwitchToMulti();

				MjGameControl.instance.JoinGame(data);
			}
			else ConfirmationWindow.Create(TextLocalization.Language.text("addHost"), OnAddHost);
		}
	}
	
	void OnAddHost (bool confirm) {
		if(confirm) {
			Loading.Show();
			ZallaDexLogin.GameServer.friendQuery(ZallaDexLogin.FriendAction.add, (string)data["host"], OnInviteSent);
		}
	}
	
	void OnInviteSent (string error, string message) {
		Loading.Hide();
		if(error != null) TextEffect.Notice(TextLocalization.Language.text("reportFail"));
	}
	
	/// <summary>
	/// Joins the n2..n4 entries with " ; " and passes n1 separately, e.g. with n2 and n3 set the
	/// second argument is n2 + " ; " + n3.
	/// </summary>
	public void ShowPlayers () {
		string others = string.Empty;
		if(data["n2"] != null) {
			others = (string)data["n2"];
		}
		if(data["n3"] != null) {
			others = others + " ; " + (string)data["n3"];
		}
		if(data["n4"] != null) {
			others = others + " ; " + (string)data["n4"];
		}
		CheatRoomList.instance.showPlayer.Setup((string)data["n1"], others);
	}
	
	
	
}
