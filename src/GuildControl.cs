/*
 * Each time it is enabled, shows the player's own guild view when guildID is above 0 and guildRole
 * is 1 to 98, and the guild list otherwise; the list panel reaches it through Instance.
 */
using UnityEngine;
using ZallaDexLogin;
using TextLocalization;

public class GuildControl : MonoBehaviour{
	public static GuildControl Instance;
	public GameObject MyGuild;
	public GameObject GuildList;
	public UILabel subject;
	
	void Awake(){
		Instance = this;
	}
	
	void OnEnable(){
		if(GameServer.playerInfo.guildID > 0 && GameServer.playerInfo.guildRole > 0 && GameServer.playerInfo.guildRole < 99){
			MyGuild.SetActive(true);
			GuildList.SetActive(false);
		} else {
			MyGuild.SetActive(false);
			GuildList.SetActive(true);
		}
	}
}
