/*
 * Claims the daily boss challenge reward and shows its buttons. Init keeps only the server daily
 * entries whose names begin with "D9" and the trophies whose names begin with "M9" in static
 * arrays, and binds one button per trophy. Collect starts a chain of server calls: the claim for
 * Daily[0], then the trophy picked by PXSave.instance.DailyBoss, then, for reward items 08 and 09,
 * further item queries. The loading overlay shown by Collect is hidden by whichever callback ends
 * the chain. OnEnable calls Init once, later only rebinds, and then sets the button state from
 * Daily[0].
 */
using UnityEngine;
using ZallaDexLogin;
using System.Linq;

public class DailyBossTask : MonoBehaviour {


	public TrophyBossButt[] buttons;
	/// <summary>
	/// Filled by Init; the shown code only ever reads and writes Daily[0].
	/// </summary>
	public static DailyMission [] Daily;
	/// <summary>
	/// Indexed by PXSave.instance.DailyBoss minus one, so DailyBoss 1 selects Trophy[0] and
	/// DailyBoss 3 selects Trophy[2].
	/// </summary>
	public static Trophy [] Trophy;
    public GameObject BossBtn;
    public GameObject NotBossBtn;
    public TextLocalization.LocalizedLabel BtnLabel;
    public TextLocalization.LocalizedLabel NotBtnLabel;

    public UILabel PanelName;

    /// <summary>
    /// Holds the randomly chosen item id between CheckItem08Server and CheckGetItem08Server, which
    /// matches the bought item against it.
    /// </summary>
    private string ItemName;

    bool inited = false;
	// Use this for initialization
	public void Init () {
        Daily = ZallaDexLogin.GameServer.Daily.Where(x => x.TrophyName[0] == 'D' && x.TrophyName[1] == '9').ToArray();
        Trophy = ZallaDexLogin.GameServer.Trophy.Where(x => x.TrophyName[0] == 'M' && x.TrophyName[1] == '9').ToArray() ;
		// buttons needs at least as many entries as Trophy, and button i is bound to Trophy[i].
		for (int i=0;i<Trophy.Length;i++)
		{
			buttons[i].SetTrophy(i);
		}
        inited = true;
        // The alternate button only gives click feedback while the first daily entry is neither
        // collected nor achieved.
        UIEventListener.Get(NotBossBtn).onClick = OnBossBtnSound;  
    }

    private void OnBossBtnSound(GameObject go)
    {
        if(!Daily[0].collected && !Daily[0].achieved)
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        }
    }

	public void Collect()
	{
		Loading.WaitShow();
		//領取每日挑戰獎勵
		GameServer.dailyQuery(Daily[0].TrophyName, OnDailyCollect);
	}
	void OnDailyCollect(string error, string message)
	{
		if(error==null)
		{
			Daily[0].collected=true;
			// The trophy claim is sent only after the daily claim succeeds, and Daily[0] is marked
			// collected first.
			GameServer.trophyQuery(Trophy[(int)PXSave.instance.DailyBoss-1].TrophyName, OnCollect);
		}
		else
		{
			Loading.Hide();
			TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
		}
	}

	void OnCollect (string error, string message)
	{
		if(error==null)
		{
		Trophy[(int)PXSave.instance.DailyBoss-1].collected=true;
		
		Reward reward= Trophy[(int)PXSave.instance.DailyBoss-1].reward;

		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get");
		// rewardType 0 is currency. rewardEnum is both cast to InGameCurrency and used as the
		// index into CheckinTab.currencyString for the notice text.
		if(reward.rewardType==0)
		{
		 Loading.Hide();
			//貨幣
			PXSave.earnCurrency((InGameCurrency)reward.rewardEnum,reward.amount);
			TextEffect.Notice(TextLocalization.Language.text("earn")+' '+reward.amount.ToString("N0")+' '+TextLocalization.Language.text(CheckinTab.currencyString[reward.rewardEnum]));
			PXSave.save(true);
		}

		else
		{
			// The item id string is parsed as an integer, so "08" matches case 8. Cases 8 and 9
			// leave the overlay up until their server callbacks return, and other ids change no
			// counter here.
			switch(int.Parse(reward.item))
			{
			case 08:
				GameServer.itemQuery(new ItemQuery(ItemAction.use, reward.item, reward.amount), CheckItem08Server);
				break;
			case 09:
				GameServer.itemQuery(new ItemQuery(ItemAction.use, reward.item, reward.amount), CheckItem09Server);
				break;
			case 10:
				Loading.Hide();
				PxTapGameControl.instance.ShowPetUP(reward.amount);
				break;
			case 11:
				Loading.Hide();
                PxTapGameControl.instance.m_ItemPetUPWeapon += reward.amount;
                // Switching the button off and back on sends every component on it through its
                // disable and enable callbacks.
                PxTapGameControl.instance.m_Clontrol.m_PetWeaponBtn.SetActive(false);
                PxTapGameControl.instance.m_Clontrol.m_PetWeaponBtn.SetActive(true);
                    PXSave.save(true);
                break;
				
			case 101: 
				Loading.Hide();
					PxTapGameControl.instance.m_ItemCashItem01+=reward.amount;
				PXSave.save(true);
				break;
				
			case 111: 
				Loading.Hide();
					PxTapGameControl.instance.m_ItemCashItem02+=reward.amount;
				PXSave.save(true);
				break;
				
			case 121: 
				Loading.Hide();
					PxTapGameControl.instance.m_ItemCashItem03+=reward.amount;
				PXSave.save(true);
				break;
				
			case 131: 
				Loading.Hide();
					PxTapGameControl.instance.m_ItemCashItem04+=reward.amount;
				PXSave.save(true);
				break;
				
			case 141: 
				Loading.Hide();
					PxTapGameControl.instance.m_ItemCashItem05+=reward.amount;
				PXSave.save(true);
				break;

			case 151: 
				Loading.Hide();
					PxTapGameControl.instance.m_ItemCashItem06+=reward.amount;
				PXSave.save(true);
				break;

			case 161: 
				Loading.Hide();
					PxTapGameControl.instance.m_ItemCashItem07+=reward.amount;
				PXSave.save(true);
				break;
			}

			// This notice is shown for every item reward, including 08 and 09 before their
			// follow-up queries reply. The [0080DD]…[-] tags colour the item name in the NGUI
			// label.
			TextEffect.Notice(TextLocalization.Language.text("earn")+" [0080DD]"+TextLocalization.Language.text(reward.item)+"[-]");

		}
		}
		else
		{
			Loading.Hide();
			TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
		}
	}
	/// <summary>
	/// Rebinds the buttons to the Trophy array that Init built.
	/// </summary>
	void Refresh() {
		for(int i=0;i<Trophy.Length;i++)
		{
			buttons[i].SetTrophy(i);
		}
	}
	void OnDisable()
	{
		UITooltip.Hide();
	}

	void OnEnable()
	{
		PanelName.text=TextLocalization.Language.text("dailyboss");
		if(inited)
		{
			Refresh();
		}
		else
		{
			Init();
		}
        // The button stays visible, with the "Mdailboss" key, unless Daily[0] is both collected
        // and achieved.
        BossBtn.SetActive((!Daily[0].collected || !Daily[0].achieved));
        BtnLabel.Text = ((!Daily[0].collected || !Daily[0].achieved) ? "Mdailboss" : "completechallenge");
        NotBtnLabel.Text = ((!Daily[0].collected || !Daily[0].achieved) ? "Mdailboss" : "completechallenge");
    }

	void CheckItem09Server(string err, string message)
	{
		Loading.Hide();
		if (err != null)
		{
			TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
			return;
		}
		else
		{
			
			// A successful item 09 turns on double rewards until one day after the current server
			// time.
			PxTapGameControl.instance.m_DoubleRewardsOverTime =  ZallaDexLogin.GameServer.ServerTime.AddDays(1);
			PxTapGameControl.instance.m_DoubleRewards=true;
			PXSave.save(true);
		}
	}
	void CheckItem08Server(string err, string message)
	{
		if (err != null)
		{
			Loading.Hide();
			TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
			return;
		}
		else
		{
			
			// Random.Range on ints excludes the upper bound, so the digit is 0 to 6, giving "101s"
			// up to "161s". For example, 3 gives "131s". The buy request for one of that item is
			// sent before the save.
			ItemName="1"+UnityEngine.Random.Range(0,7)+"1s";    
			GameServer.itemQuery(new ItemQuery(ItemAction.buy, ItemName, 1), CheckGetItem08Server);				
			PXSave.save(true);
		}
	}
	void CheckGetItem08Server(string err, string message)
	{
		Loading.Hide();
		if (err != null)
		{
			TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
			return;
		}
		else
		{
			// Each id that Random.Range can produce raises its matching cash item counter by one,
			// and the save follows.
			switch(ItemName)
			{
				
			case "101s": 
					PxTapGameControl.instance.m_ItemCashItem01++;
				break;
				
				case "111s": 
					PxTapGameControl.instance.m_ItemCashItem02++;
				break;
				
				case "121s": 
					PxTapGameControl.instance.m_ItemCashItem03++;
				break;
				
				case "131s": 
					PxTapGameControl.instance.m_ItemCashItem04++;
				break;
				
				case "141s": 
					PxTapGameControl.instance.m_ItemCashItem05++;
				break;

				case "151s": 
					PxTapGameControl.instance.m_ItemCashItem06++;
				break;

				case "161s": 
					PxTapGameControl.instance.m_ItemCashItem07++;
				break;
			}
			PXSave.save(true);
		}
	}

}
