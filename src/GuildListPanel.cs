/*
 * Lists guilds in a scrolling panel that recycles a small pool of rows, and handles search,
 * creation, joining and cancelling a join request. Rows are always filled from
 * GameServer.GuildSearched, and Update slides a window start over that array one row at a time.
 * Each guild action shows the wait overlay, sends a guildQuery, and on success updates canApply
 * and redraws. GuildControl.Instance must already exist, since ReloadButtons and guild creation
 * write to it.
 */
using System.Linq;
using UnityEngine;
using ZallaDexLogin;
using TextLocalization;

public class GuildListPanel : MBehaviour {
	public static GuildListPanel Instance;
	public GuildListItem button;
	int buttonCount;
	GuildListItem[] buttons;
	
	public UIPanel myPanel;
	public Transform panelTrans;
	int start;
	bool buttonInited = false;
	
	public UIInput search;
	public UIInput createName;
	public GameObject createPanel;
	public GameObject createButton;
	public GameObject backButton;
	public GameObject cxlJoinButton;
	
	//guild detail
	public GameObject detailsPanel;
	public UILabel detailsHeader;
	public UILabel level;
	public UILabel guildMaster;
	public UILabel memberCount;
	public UILabel weekly;
	public UILabel motto;
	
	public float rowHeight = 90;
	int CreateGuildGem = 50;
	bool canApply = true;
	bool showRank = true;
	
	void Awake(){
		Instance = this;
	}
	
	void OnEnable(){
		ReloadButtons();
		Loading.WaitShow();
		GameServer.guildQuery(GuildAction.list, OnListReceived);
	}
	
	void ReloadButtons(){
		// Role 1 to 98 counts as a member and role 0 with a guild ID as a pending application; the
		// create button also needs more than 24 hours since guildTime.
		bool inGuild = GameServer.playerInfo.guildID > 0 && GameServer.playerInfo.guildRole > 0 && GameServer.playerInfo.guildRole < 99;
		bool isApplying = GameServer.playerInfo.guildID > 0 && GameServer.playerInfo.guildRole == 0;
		createButton.SetActive(!inGuild && !isApplying && (GameServer.ServerTime - GameServer.playerInfo.guildTime).TotalHours > 24);
		backButton.SetActive(inGuild);
		cxlJoinButton.SetActive(isApplying);
		GuildControl.Instance.subject.text = TextLocalization.Language.text("22004");
	}

	void OnListReceived(string error, string message){
		Loading.Hide();
		// Joining is allowed with no guild, or with role 99 once more than 24 hours have passed
		// since guildTime.
		canApply = GameServer.playerInfo.guildID == 0 || 
			(GameServer.playerInfo.guildRole == 99 && (GameServer.ServerTime - GameServer.playerInfo.guildTime).TotalHours > 24);
		if(!buttonInited)
			InitButtons();
		else
			ResetPosition();
		for(int i = 0; i < buttons.Length; ++i){
			if(GameServer.GuildSearched.Length > i){
				buttons[i].Setup(GameServer.GuildSearched[i], canApply, showRank? (1 + i):0);
			} else {
				buttons[i].SetActive(false);
			}
		}
	}
	
	void InitButtons(){
		// Pool size is the rows that fit in the clip height (baseClipRegion.w) plus two spares: a
		// 400-unit clip with 90-unit rows gives ceil(4.44) + 2 = 7 rows, each one row below the
		// last, with the template as row 0.
		buttonCount = Mathf.CeilToInt(myPanel.baseClipRegion.w / rowHeight) + 2;
		buttons = new GuildListItem[buttonCount];
		buttons[0] = button;
		for(int i = 1; i < buttons.Length; ++i){
			buttons[i] = Instantiate(button);
			buttons[i].transform.parent = button.transform.parent;
			buttons[i].transform.localScale = button.transform.localScale;
			buttons[i].transform.localPosition = button.transform.localPosition + Vector3.up * rowHeight * -i;
		}
		buttonInited = true;
	}
	
	void ResetPosition(){
		while(start > 0){
			start--;
			panelTrans.localPosition += new Vector3(0, rowHeight, 0);
			myPanel.clipOffset -= new Vector2(0, rowHeight);
		}
	}

	void Refresh(){
		for(int i = 0; i < buttons.Length && i < GameServer.GuildSearched.Length; ++i){
			if(start + i < GameServer.GuildSearched.Length){
				buttons[i].Setup(GameServer.GuildSearched[start + i], canApply, showRank? (1 + start + i):0);
			} else {
				buttons[i].SetActive(false);
			}
		}
	}
	
	void Update(){
		if(buttonCount == 0) return;
		// With rowHeight 90, a drag past y = 187 (90 * 2.3 - 20) moves down one item while rows
		// remain below, and y under -20 moves up while start is above 0. Each flip moves the panel
		// back one row and the clip offset the other way, so the view holds still while the rows
		// show the next items.
		if(start + buttonCount < GameServer.GuildSearched.Length){
			if(panelTrans.localPosition.y > rowHeight * 2.3f - 20f){
				flipDown();
				return;
			}
		}
		if(start > 0){
			if(panelTrans.localPosition.y < -20f) flipUp();
		}
	}
	
	void flipDown(){
		//update content & clip Offset
		start++;
		Refresh();
		panelTrans.localPosition -= new Vector3(0, rowHeight, 0);
		myPanel.clipOffset += new Vector2(0, rowHeight);
	}
	
	void flipUp(){
		//update content & clip Offset
		start--;
		Refresh();
		panelTrans.localPosition += new Vector3(0, rowHeight, 0);
		myPanel.clipOffset -= new Vector2(0, rowHeight);
	}
	
	public void OnSearchChange(){
		if(search.value.Contains('\n')) OnSearchSubmit();
	}

	public void OnSearchSubmit(){
		search.value = search.value.Replace("\n", string.Empty);
		Loading.WaitShow();
		GameServer.guildQuery(GuildAction.search, search.value, OnGuildSearched);
	}

	void OnGuildSearched(string error, string message){
		Loading.Hide();
		// Search results show from the top, so the scroll is unwound first; they get rank 0, which
		// hides the rank number.
		while(start > 0){
			start--;
			panelTrans.localPosition += new Vector3(0, rowHeight, 0);
			myPanel.clipOffset -= new Vector2(0, rowHeight);
		}
		if(error != null){
			for(int i = 0; i < buttons.Length; ++i){
				buttons[i].SetActive(false);
			}		
		} else {
			for(int i = 0; i < buttons.Length; ++i){
				if(GameServer.GuildSearched.Length > i){
					buttons[i].Setup(GameServer.GuildSearched[i], canApply, 0);
				} else {
					buttons[i].SetActive(false);
				}
			}
		}
	}
	
	public void OnCreateChange(){
		if(createName.value.Length > 20) createName.value = createName.value.Substring(0, 20);
		if(createName.value.Contains('\n')) OnCreateSubmit();
	}

	public void OnCreateSubmit(){
		createName.value = createName.value.Replace("\n", string.Empty);
		// Guards run in order: at least one reincarnation, enough gems, then a non-empty name. The
		// panel closes after a notice or a sent request, but an empty name returns early and
		// leaves it open.
		if(PXSave.instance.ReincarnCount < 1)
			TextEffect.Notice(TextLocalization.Language.text("22005_0"));
		else if(PXSave.instance.gem < CreateGuildGem)
			TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
		else if(createName.value == string.Empty)
			return;
		else {
			Loading.WaitShow();
			GameServer.statsQuery(new StatsQuery(StatsAction.earn, "coin", 10 * 1000), OnGetMoney);
		}
		createPanel.SetActive(false);
	}
	
	void OnGetMoney(string err, string message){
		// The create request goes out only after this coin earn query succeeds; a failed earn
		// stops here with a notice.
		if(err != null){
			Loading.Hide();
			TextEffect.Notice(TextLocalization.Language.text("reportFail"));
			return;
		}
		GameServer.guildQuery(GuildAction.create, createName.value, OnGuildCreated);
	}
	
	void OnGuildCreated(string error, string message){
		Loading.Hide();
		if(error == null){
			canApply = false;
			// Gems are deducted locally only after the server confirms the guild, then the spend
			// is reported and the UI refreshed when that reply arrives.
			PXSave.pay(InGameCurrency.gem, CreateGuildGem);
			GameServer.statsQuery(
				new StatsQuery(StatsAction.spend, "gem", CreateGuildGem),
				PxTapGameControl.instance.UpdateUI
			);
			GuildControl.Instance.GuildList.SetActive(false);
			GuildControl.Instance.MyGuild.SetActive(true);
		}
	}
	
	public void JoinGuild(int guildID){
		Loading.WaitShow();
		GameServer.guildQuery(GuildAction.join, guildID, OnGuildApplied);
	}
	
	void OnGuildApplied(string error, string message){
		Loading.Hide();
		if(error == null){
			canApply = false;
			// Refresh redraws the rows so their join buttons follow the new canApply.
			ReloadButtons();
			Refresh();
		}
	}
	
	public void CxlJoin(){
		Loading.WaitShow();
		GameServer.guildQuery(GuildAction.cxlJoin, OnCxlJoin);
	}

	void OnCxlJoin(string error, string message){
		Loading.Hide();
		if(error == null){
			canApply = true;
			ReloadButtons();
			Refresh();
		}
	}
	
	public void ShowGuildDetails(Guild guild){
		// Level is derived from the guild's xp; the weekly label shows the same rank value that
		// list rows show as score.
		level.text = OtherSkillForm.ExpToLv(1, guild.xp).ToString();
		guildMaster.text = guild.guildMaster.Split('|')[0];
		memberCount.text = guild.memberCount.ToString() + "/36";
		weekly.text = guild.rank.ToString("N0");
		motto.text = guild.motto;
		detailsHeader.text = guild.guildName;
		detailsPanel.SetActive(true);
	}
}
