/*
 * Shows the guild chat channel and polls the server for new lines while enabled. OnEnable clears
 * the list and locks input, the first readChat fills the history and unlocks input, then
 * RefreshChat and OnChatUpdate repeat every 3.6 seconds from lastID until the component is
 * disabled or a read fails. chatIDList keeps every shown message ID so repeats are skipped,
 * including the player's own lines, which are echoed locally when sent and whose ID comes back in
 * OnChatSent.
 */
using System.Linq;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class GuildChat : MonoBehaviour {
	public UITextList textList;
	public UIInput myInput;
	bool activated = false;
	int lastID;
	List<int> chatIDList;
	
	void OnEnable(){
		InputSetActive(false);
		textList.Clear();
		lastID = 0;
		chatIDList = new List<int>();
		ZallaDexLogin.GameServer.readChat(OnChatLoaded, ZallaDexLogin.ChatChannel.Guild, 0);
	}
	
	void OnChatLoaded(string error, JSONClass json){
		if(error == null){
			textList.Add("[FF0000]" + TextLocalization.Language.text("guildChatGreet") + "[-]");
			if(json["array"].Count > 0) lastID = json["array"][0]["chatID"].AsInt;
			// Entry 0's ID becomes lastID and entries are appended from the last index down to 0,
			// so the array's order is reversed on screen.
			for(int i = json["array"].Count - 1; i >= 0; --i){
				chatIDList.Add(json["array"][i]["chatID"].AsInt);
				textList.Add(((string)json["array"][i]["nick"]).Split('|')[0] + ": " + (string)json["array"][i]["msg"]);
			}
			InputSetActive(true);
			Invoke("RefreshChat", 3.6f);
		}		
	}
	
	void RefreshChat(){
		ZallaDexLogin.GameServer.readChat(OnChatUpdate, ZallaDexLogin.ChatChannel.Guild, lastID);
	}
	
	void OnChatUpdate(string error, JSONClass json){
		if(error == null){
			if(json["array"].Count > 0){
				lastID = json["array"][0]["chatID"].AsInt;
				for(int i = json["array"].Count - 1; i >= 0; --i){
					if(!chatIDList.Contains(json["array"][i]["chatID"].AsInt)){
						chatIDList.Add(json["array"][i]["chatID"].AsInt);
						textList.Add(((string)json["array"][i]["nick"]).Split('|')[0] + ": " + (string)json["array"][i]["msg"]);
					}
				}
			}
			// A reply can arrive after OnDisable has cancelled the invoke, so polling restarts
			// only while still active.
			if(isActiveAndEnabled) Invoke("RefreshChat", 3.6f);
		}
	}

	void OnDisable(){
		CancelInvoke("RefreshChat");
	}

	void InputSetActive(bool On){
		activated = On;
		myInput.collider.enabled = On;
	}
	
	public void sendChat(string msg){
		ZallaDexLogin.GameServer.sendChat(msg, ZallaDexLogin.ChatChannel.Guild, OnChatSent);
	}

	void OnChatSent(string error, string message){
		if(error == null){
			chatIDList.Add(int.Parse(message));
		}
	}
	
	public void OnInputChange(){
		if(myInput.value.Length > 140) myInput.value = myInput.value.Substring(0, 140);
		if(myInput.value.Contains('\n')) OnInputSubmit();
	}

	public void OnInputSubmit(){
		if(activated){
			if(textList != null){
				string playerMsg = NGUIText.StripSymbols(myInput.value);

				if (!string.IsNullOrEmpty(playerMsg)){
					sendChat(playerMsg);
					textList.Add(PXSave.instance.playerName + ": " + playerMsg);
					myInput.value = string.Empty;
					myInput.isSelected = false;
				}
			}
		}
	}
}
