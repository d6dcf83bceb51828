/*
 * Shows one owned artifact in a detail panel and lets the player hand it back to the game server,
 * receiving crystals and paying gems. OpenUI fills the labels from ArtifactForm, EquipmentForm and
 * HeroForm tables and stores the slot, artifact number, crystal reward (m_af) and gem cost (m_gem)
 * in fields. A button click checks gems and sends an item query, and ItemAFReturn applies the
 * result. On success it shifts the owned tables up by one slot, resets the artifact's effect with
 * SetAbility, rebuilds the artifact list, moves both currencies and saves. OpenUI must have run
 * before the click, since the click and the callback read only the stored fields.
 */
using UnityEngine;
using System;

public class AFInfo : MonoBehaviour {

	public UISprite  m_AFIcon;
	public UILabel   m_AFName;
	public UILabel   m_AFLv;
	public UILabel   m_R1;
	public UILabel   m_R2;
	public UILabel   m_NextR1;
	public UILabel   m_NextR2;
	/// <summary>
	/// Label that shows the crystal reward computed in OpenUI.
	/// </summary>
	public UILabel   m_ReturnAF;
	/// <summary>
	/// Label that shows the gem cost, truncated to a whole number.
	/// </summary>
	public UILabel   m_GemTxt;
	/// <summary>
	/// Button whose click starts the return request; wired in Start.
	/// </summary>
	public GameObject m_Btn;

	/// <summary>
	/// Crystal amount granted on a successful return; set by OpenUI and read by ItemAFReturn.
	/// </summary>
	private double m_af;
	/// <summary>
	/// Gem cost of the return; set by OpenUI and checked in OnReturnAFClick before any server call.
	/// </summary>
	private double m_gem;

	/// <summary>
	/// Row index into the owned-artifact tables (ArtifactForm m_AFHave and EquipmentForm
	/// m_AFPoints), not the artifact number.
	/// </summary>
	private int  m_AFItemNumber;
	/// <summary>
	/// Artifact number, used for ArtifactForm data rows, the icon, the text keys and the server
	/// item id.
	/// </summary>
	private int  m_AFNumber;

	void Start()
	{
		// NGUI click hookup; assigning onClick replaces any handler that was already on this
		// button instead of adding another one.
		UIEventListener.Get (m_Btn).onClick= OnReturnAFClick;
	}

	/// <summary>
	/// Click handler; it does nothing to local state itself and leaves every change to
	/// ItemAFReturn, so a failed server call leaves the tables and currencies as they were.
	/// </summary>
	void OnReturnAFClick(GameObject i_go)
	{
		// Checks the m_gem value stored by the last OpenUI call before anything is sent, so the
		// server is never asked to take an artifact the player cannot pay for.
		if(PXSave.canAfford(new ItemCost(InGameCurrency.gem, m_gem)) == false) //젬이 부족할 때
		{
			TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
			return;
		}

		// Shows the wait overlay; ItemAFReturn hides it first thing on both success and failure.
		Loading.WaitShow ();
		// Builds the item id from "AF0" plus the artifact number padded to two digits, so number 7
		// gives "AF007" and number 12 gives "AF012". The amount sent is the whole count the server
		// item list holds under that same id.
		ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
			ZallaDexLogin.ItemAction.use,
			"AF0"+m_AFNumber.ToString("00"), 
			ZallaDexLogin.GameServer.ItemList["AF0"+m_AFNumber.ToString("00")].AsInt), ItemAFReturn);
	}

	/// <summary>
	/// Server callback for the return query; a null error means success, and any other value only
	/// shows a notice and changes nothing.
	/// </summary>
	void ItemAFReturn(string error, string message)
	{
		// Hidden before the branch so the overlay never stays up, whichever way the request ends.
		Loading.Hide ();
		if (error == null) {
			// The owned count drops first, because the shift loop, the final clear, SetAbility and
			// the list rebuild below all read it through GetAFHaveCount.
			ArtifactForm.instance.m_AFHaveCount--;

			// Clears the bonus points of the removed slot; if the slot was not the last one, the
			// shift below writes over it straight away.
			EquipmentForm.instance.m_AFPoints[m_AFItemNumber] = 0;

			// Closes the gap left by the removed slot. Each pass copies row i+1 down into row i in
			// both tables, so later entries move up one place. If GetAFHaveCount() returns 4 and
			// slot 1 was removed, rows 2, 3 and 4 move to 1, 2 and 3. When the removed slot was
			// the last one, the loop does not run.
			for(int i = m_AFItemNumber; i < ArtifactForm.instance.GetAFHaveCount(); i++)
			{
				// Points and the three columns of m_AFHave move together, so a slot's bonus stays
				// with the same artifact row.
				EquipmentForm.instance.m_AFPoints[i] = EquipmentForm.instance.m_AFPoints[i+1];
				for(int j = 0; j < 3; j++)
				{
					// Copies all three columns, the artifact number, the name key and the level,
					// which the rest of this file reads as columns 0, 1 and 2.
					ArtifactForm.instance.m_AFHave[i,j] = ArtifactForm.instance.m_AFHave[i+1,j];
				}
			}
			// After the shift the old last slot still holds a copy of the row above it; its points
			// are set to zero here.
			EquipmentForm.instance.m_AFPoints[ArtifactForm.instance.GetAFHaveCount()] = 0;
			// Runs after the shift, so the DPS total that SetAbility rebuilds covers only the
			// artifacts that remain.
			SetAbility(m_AFNumber);

			// Closes all 30 list entries before refilling, so the entry left over at the end of
			// the shorter list is not shown.
			for(int i = 0; i < 30; i++)
			{
				PxTapGameControl.instance.m_Clontrol.m_ArtifactField.m_AFItem[i].CloseUI();
			}

			// Refills the first GetAFHaveCount() entries in the new slot order, using the artifact
			// number parsed from column 0 of each row.
			for(int i = 0; i < ArtifactForm.instance.GetAFHaveCount(); i++)
			{
				PxTapGameControl.instance.m_Clontrol.m_ArtifactField.m_AFItem[i].SetInfor(int.Parse(ArtifactForm.instance.GetAFHave(i,0)));
			}

			// Refreshes the buy entry's spend label, which changes with the owned count.
			PxTapGameControl.instance.m_Clontrol.m_ArtifactField.m_AFBuyItem.SetSpendLabel();

			// Crystals are earned locally and the same amount is reported to the server stats;
			// NowUpdateUI is passed as the callback of each stats query.
			PXSave.earnCurrency(InGameCurrency.TransCrystal, m_af);
			ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.earn, "TransCrystal", m_af), PxTapGameControl.instance.NowUpdateUI);
			// The gem payment follows the same pattern: a local pay, then a spend report with the
			// same m_gem.
			PXSave.pay(InGameCurrency.gem, m_gem);
			ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.spend, "gem", m_gem), PxTapGameControl.instance.NowUpdateUI);
			// Saves once, after both currency changes, so they are stored together.
			PXSave.save(true);
			// Hides the panel; a new OpenUI call is needed before another return.
			gameObject.SetActive(false);
		} 
		else {
			// Failure path: only a notice is shown, the tables stay untouched and no currency
			// moves.
			TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
		}
	}

	/// <summary>
	/// Fills the panel for one owned artifact and then shows it. i_AFNumber selects the
	/// ArtifactForm data row, the icon and the text; i_ItemNumber selects the owned row and its
	/// bonus points. Both are stored for the click and callback that follow.
	/// </summary>
	public void OpenUI(int i_AFNumber, int i_ItemNumber)
	{
		m_AFItemNumber = i_ItemNumber;
		m_AFNumber = i_AFNumber;

		// SetIcon changes the icon only for numbers 0 to 29; any other number keeps the previous
		// sprite.
		SetIcon(i_AFNumber);

		// Column 1 of the owned row is a localization key, not display text.
		m_AFName.text = TextLocalization.Language.text(ArtifactForm.instance.GetAFHave(i_ItemNumber,1));

		// Three level formats. If the HeroForm buff is above zero and column 3 of the artifact
		// data is at or above 9000, the bonus is slot points plus all points plus buff, inside an
		// NGUI color tag. If only equipment points are above zero with the same column test, they
		// appear as "(+n)". Otherwise only the level shows. Level "12" with 2 slot points, 1 all
		// point and no buff shows "12(+3)".
		if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0 && int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber, 3)) >= 9000)
			m_AFLv.text = ArtifactForm.instance.GetAFHave(i_ItemNumber,2)+"([0077FF]+"+((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber]+(int)EquipmentForm.instance.m_AllAFPoints+(int)HeroForm.instance.m_ChangeBuffAFLeveUp)+"[-])";
		else if(((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0) && int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber, 3)) >= 9000)
			m_AFLv.text = ArtifactForm.instance.GetAFHave(i_ItemNumber,2)+"(+"+((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber]+(int)EquipmentForm.instance.m_AllAFPoints)+")";
		else
			m_AFLv.text = ArtifactForm.instance.GetAFHave(i_ItemNumber,2);
		
		// Current-effect line; NowResult1 returns null for numbers outside 0 to 29.
		m_R1.text = NowResult1(i_AFNumber, i_ItemNumber);
		// Effect gained per level; it uses the same text keys as the current line.
		m_NextR1.text = NextResult1(i_AFNumber, i_ItemNumber);
		
		// DPS value at the current level: column 5 plus (level - 1) times column 7. With column 5
		// = 10, level 4 and column 7 = 5, the result is 10 + 3 * 5 = 25, shown as "+25%".
		int _m_R2 = int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber, 5)) + (int.Parse(ArtifactForm.instance.GetAFHave(i_ItemNumber,2))-1) * int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber, 7));
		// Bonus DPS from extra levels: slot points plus all points plus buff, times column 7. It
		// includes the buff even when the branch below shows the plain "(+n)" format.
		int _m_Pts = ((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber]+(int)EquipmentForm.instance.m_AllAFPoints+(int)HeroForm.instance.m_ChangeBuffAFLeveUp) * int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber, 7));
		
		// Same three-way choice and the same conditions as the level label above, so the level and
		// DPS lines always use the same format.
		if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0 && int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber, 3)) >= 9000)
			m_R2.text = ("+" + _m_R2 + "([0077FF]+"+_m_Pts+"[-])% "+TextLocalization.Language.text("cohtap032"));
		
		else if((((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0) && int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber, 3)) >= 9000))
			m_R2.text = ("+" + _m_R2 + "(+"+_m_Pts+")% "+TextLocalization.Language.text("cohtap032"));
		else {
			// Base-only format, with no space between "%" and the localized suffix, unlike the two
			// bonus formats.
			m_R2.text = ("+" + _m_R2 + "%" +TextLocalization.Language.text("cohtap032"));
		}
		
		
		// The per-level DPS step is column 7 alone, shown whatever the current level is.
		int _m_NextR2 = (int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 7)));
		m_NextR2.text = ("+"+_m_NextR2+"% DPS");
		
		
		
		// First part of the reward grows with the number of owned artifacts: floor(count *
		// 1.35^count). With 2 owned, 2 * 1.8225 = 3.645 gives 3; with 0 owned it gives 0.
		m_af = System.Math.Floor(ArtifactForm.instance.GetAFHaveCount()  * Math.Pow(1.35, ArtifactForm.instance.GetAFHaveCount()));
		// Adds one rounded term for each level from 2 up to the current level: column 8 times j
		// raised to column 9. A level-1 artifact adds nothing because the loop starts at 2.
		for(int j= 2; j<=int.Parse(ArtifactForm.instance.GetAFHave(i_ItemNumber,2)); j++)
		{
			// Each term is rounded on its own before it is added, so the sum can differ from
			// rounding the total once.
			m_af += Math.Round(double.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,8)) * Math.Pow(j, double.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,9))));
		}
		// Gem cost is 35 + 5^log10(m_af), that is 35 + m_af^0.699 or so. m_af = 100 gives 35 + 25
		// = 60. When m_af is 0, log10 is negative infinity, the power is 0 and the cost is the
		// floor of 35.
		m_gem = 35 + System.Math.Pow(5, System.Math.Log10(m_af));

		// The crystal amount goes through ACValue's SetString formatter rather than plain
		// ToString.
		m_ReturnAF.text = TextLocalization.Language.text("earn")+" "+ACValue.instance.SetString(m_af);
		// The label truncates, but the stored m_gem keeps its fraction, and that full value is
		// what the affordability check and the payment use.
		m_GemTxt.text = ((int)m_gem) + "";

		// The panel is shown only after every label is set, so no stale values are visible.
		gameObject.SetActive (true);
	}

	/// <summary>
	/// Maps artifact numbers 0 to 29 to a sprite name and a fixed pixel size; each branch returns
	/// after setting all three properties. Any other number matches no branch and leaves the icon
	/// as it was.
	/// </summary>
	void SetIcon(int i_AFNumber)
	{
		// Height and width are set along with the sprite, because the sprite sizes differ and the
		// widget is not resized to fit them.
		if(i_AFNumber == 0)
		{
			m_AFIcon.height = 82;
			m_AFIcon.width = 60;
			m_AFIcon.spriteName = "IT3027";
			return;
		}
		if(i_AFNumber == 1)
		{
			m_AFIcon.height = 83;
			m_AFIcon.width = 60;
			m_AFIcon.spriteName = "IT3028";
			return;
		}
		if(i_AFNumber == 2)
		{
			m_AFIcon.height = 86;
			m_AFIcon.width = 43;
			m_AFIcon.spriteName = "IT3057";
			return;
		}
		if(i_AFNumber == 3)
		{
			m_AFIcon.height = 73;
			m_AFIcon.width = 70;
			m_AFIcon.spriteName = "IT3029";
			return;
		}
		if(i_AFNumber == 4)
		{
			m_AFIcon.height = 85;
			m_AFIcon.width = 70;
			m_AFIcon.spriteName = "IT3058";
			return;
		}
		if(i_AFNumber == 5)
		{
			m_AFIcon.height = 60;
			m_AFIcon.width = 80;
			m_AFIcon.spriteName = "IT3026";
			return;
		}
		if(i_AFNumber == 6)
		{
			m_AFIcon.height = 74;
			m_AFIcon.width = 80;
			m_AFIcon.spriteName = "IT3069";
			return;
		}
		if(i_AFNumber == 7)
		{
			m_AFIcon.height = 77;
			m_AFIcon.width = 65;
			m_AFIcon.spriteName = "IT3031";
			return;
		}
		if(i_AFNumber == 8)
		{
			m_AFIcon.height = 77;
			m_AFIcon.width = 60;
			m_AFIcon.spriteName = "IT3056";
			return;
		}
		if(i_AFNumber == 9)
		{
			m_AFIcon.height = 70;
			m_AFIcon.width = 70;
			m_AFIcon.spriteName = "IT3030";
			return;
		}
		if(i_AFNumber == 10)
		{
			m_AFIcon.height = 77;
			m_AFIcon.width = 70;
			m_AFIcon.spriteName = "IT3060";
			return;
		}
		if(i_AFNumber == 11)
		{
			m_AFIcon.height = 80;
			m_AFIcon.width = 55;
			m_AFIcon.spriteName = "IT1004";
			return;
		}
		if(i_AFNumber == 12)
		{
			m_AFIcon.height = 66;
			m_AFIcon.width = 80;
			m_AFIcon.spriteName = "IT3020";
			return;
		}
		if(i_AFNumber == 13)
		{
			m_AFIcon.height = 76;
			m_AFIcon.width = 90;
			m_AFIcon.spriteName = "IT3070";
			return;
		}
		if(i_AFNumber == 14)
		{
			m_AFIcon.height = 80;
			m_AFIcon.width = 55;
			m_AFIcon.spriteName = "IT3066";
			return;
		}
		if(i_AFNumber == 15)
		{
			m_AFIcon.height = 68;
			m_AFIcon.width = 80;
			m_AFIcon.spriteName = "IT2015";
			return;
		}
		if(i_AFNumber == 16)
		{
			m_AFIcon.height = 68;
			m_AFIcon.width = 80;
			m_AFIcon.spriteName = "IT2016";
			return;
		}
		if(i_AFNumber == 17)
		{
			m_AFIcon.height = 69;
			m_AFIcon.width = 80;
			m_AFIcon.spriteName = "IT3038";
			return;
		}
		if(i_AFNumber == 18)
		{
			m_AFIcon.height = 85;
			m_AFIcon.width = 65;
			m_AFIcon.spriteName = "IT0001";
			return;
		}
		if(i_AFNumber == 19)
		{
			m_AFIcon.height = 79;
			m_AFIcon.width = 90;
			m_AFIcon.spriteName = "IT3049";
			return;
		}
		if(i_AFNumber == 20)
		{
			m_AFIcon.height = 68;
			m_AFIcon.width = 80;
			m_AFIcon.spriteName = "IT2014";
			return;
		}
		if(i_AFNumber == 21)
		{
			m_AFIcon.height = 80;
			m_AFIcon.width = 65;
			m_AFIcon.spriteName = "IT0002";
			return;
		}
		if(i_AFNumber == 22)
		{
			m_AFIcon.height = 66;
			m_AFIcon.width = 90;
			m_AFIcon.spriteName = "IT3032";
			return;
		}
		if(i_AFNumber == 23)
		{
			m_AFIcon.height = 74;
			m_AFIcon.width = 80;
			m_AFIcon.spriteName = "IT2011";
			return;
		}
		if(i_AFNumber == 24)
		{
			m_AFIcon.height = 75;
			m_AFIcon.width = 70;
			m_AFIcon.spriteName = "IT3012";
			return;
		}
		if(i_AFNumber == 25)
		{
			m_AFIcon.height = 87;
			m_AFIcon.width = 45;
			m_AFIcon.spriteName = "IT3071";
			return;
		}
		if(i_AFNumber == 26)
		{
			m_AFIcon.height = 80;
			m_AFIcon.width = 80;
			m_AFIcon.spriteName = "IT0003";
			return;
		}
		if(i_AFNumber == 27)
		{
			m_AFIcon.height = 64;
			m_AFIcon.width = 80;
			m_AFIcon.spriteName = "IT3001";
			return;
		}
		if(i_AFNumber == 28)
		{
			m_AFIcon.height = 78;
			m_AFIcon.width = 50;
			m_AFIcon.spriteName = "IT4062";
			return;
		}
		if(i_AFNumber == 29)
		{
			m_AFIcon.height = 80;
			m_AFIcon.width = 45;
			m_AFIcon.spriteName = "IT3064";
			return;
		}
	}
	
	
	
	/// <summary>
	/// Builds the current-effect text for one artifact. The value is column 4 plus (level - 1)
	/// times column 6. The bonus is slot points plus all points plus buff, times column 6. Each
	/// artifact number has its own text key and the same four-way format choice, and any number
	/// outside 0 to 29 returns null.
	/// </summary>
	string NowResult1(int i_AFNumber, int i_ItemNumber)
	{
		float _m_Add = 0;
		// Parsed as floats, so fractional steps stay; column 4 = 5, level 3 and column 6 = 2.5
		// give 5 + 2 * 2.5 = 10, shown as "10%".
		float _m_NowR1 = (float.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 4)) + (float.Parse(ArtifactForm.instance.GetAFHave(i_ItemNumber,2)) - 1) * float.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 6)));
		// Computed up front for every call, even when the chosen branch does not show it.
		_m_Add = ((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber]+(int)EquipmentForm.instance.m_AllAFPoints+(int)HeroForm.instance.m_ChangeBuffAFLeveUp) * float.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 6));
		
		// Numbers 0, 1 and 2 put a per-character text into the "[skill]" slot. That text's key is
		// a fixed prefix plus PxTapGameControl m_Character, so it changes with the selected
		// character.
		if(i_AFNumber == 0)
		{
			// The order of tests matters: column 3 below 9000 always gives the plain value, even
			// when a buff or points are present. Only at or above 9000 do the buff test and then
			// the points test apply.
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap138").Replace("[skill]",TextLocalization.Language.text("cohtap002"+PxTapGameControl.instance.m_Character)) + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				// The buff format uses the same NGUI color tag as the level and DPS labels in
				// OpenUI.
				return TextLocalization.Language.text("cohtap138").Replace("[skill]",TextLocalization.Language.text("cohtap002"+PxTapGameControl.instance.m_Character)) + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				// The points-only format shows the bonus in plain parentheses, without a color.
				return TextLocalization.Language.text("cohtap138").Replace("[skill]",TextLocalization.Language.text("cohtap002"+PxTapGameControl.instance.m_Character)) + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				// Reached when column 3 is at or above 9000 but no buff and no points are above
				// zero.
				return TextLocalization.Language.text("cohtap138").Replace("[skill]",TextLocalization.Language.text("cohtap002"+PxTapGameControl.instance.m_Character)) + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 1)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap133").Replace("[skill]",TextLocalization.Language.text("cohtap004"+PxTapGameControl.instance.m_Character)) + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap133").Replace("[skill]",TextLocalization.Language.text("cohtap004"+PxTapGameControl.instance.m_Character)) + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap133").Replace("[skill]",TextLocalization.Language.text("cohtap004"+PxTapGameControl.instance.m_Character)) + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap133").Replace("[skill]",TextLocalization.Language.text("cohtap004"+PxTapGameControl.instance.m_Character)) + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 2)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap131").Replace("[skill]",TextLocalization.Language.text("cohtap004"+PxTapGameControl.instance.m_Character)) + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap131").Replace("[skill]",TextLocalization.Language.text("cohtap004"+PxTapGameControl.instance.m_Character)) + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap131").Replace("[skill]",TextLocalization.Language.text("cohtap004"+PxTapGameControl.instance.m_Character)) + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap131").Replace("[skill]",TextLocalization.Language.text("cohtap004"+PxTapGameControl.instance.m_Character)) + (_m_NowR1 + "%");
			}
		}
		// From number 3 on, most artifacts use the value appended directly after the text, with no
		// placeholder.
		if(i_AFNumber == 3)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap137") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap137") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap137") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap137") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 4)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap134") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap134") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap134") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap134") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 5)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap128") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap128") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap128") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap128") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 6)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap142") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap142") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap142") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap142") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 7)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap117") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap117") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap117") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap117") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 8)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap116") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap116") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap116") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap116") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 9)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap130") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap130") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap130") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap130") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 10)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap135") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap135") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap135") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap135") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 11)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap123") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap123") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap123") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap123") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 12)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap125") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap125") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap125") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap125") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 13)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap127") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap127") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap127") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap127") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 14)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap140") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap140") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap140") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap140") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 15)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap136") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap136") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap136") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap136") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 16)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap120") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap120") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap120") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap120") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 17)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap115") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap115") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap115") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap115") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 18)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap126") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap126") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap126") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap126") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 19)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap129") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap129") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap129") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap129") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 20)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap118") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap118") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap118") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap118") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 21)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap121") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap121") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap121") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap121") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 22)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap145") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap145") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap145") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap145") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 23)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap132") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap132") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap132") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap132") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 24)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap141") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap141") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap141") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap141") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 25)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap144") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap144") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap144") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap144") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 26)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap143") + (_m_NowR1 + "%");
			}if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap143") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap143") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap143") + (_m_NowR1 + "%");
			}
		}
		// Number 27 is the one case that places the value inside the text at its "[RW]"
		// placeholder instead of appending it.
		if(i_AFNumber == 27)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return (TextLocalization.Language.text("cohtap122").Replace("[RW]", (_m_NowR1 + "%")));
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return (TextLocalization.Language.text("cohtap122").Replace("[RW]", (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%")));
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return (TextLocalization.Language.text("cohtap122").Replace("[RW]", (_m_NowR1 + "(+" + _m_Add + ")%")));
			}else{
				return (TextLocalization.Language.text("cohtap122").Replace("[RW]", (_m_NowR1 + "%")));
			}
		}
		if(i_AFNumber == 28)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap139") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap139") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap139") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap139") + (_m_NowR1 + "%");
			}
		}
		if(i_AFNumber == 29)
		{
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3)) < 9000)
			{
				return TextLocalization.Language.text("cohtap119") + (_m_NowR1 + "%");
			}else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
			{
				return TextLocalization.Language.text("cohtap119") + (_m_NowR1 + "([0077FF]+" + _m_Add + "[-])%");
			}else if((int)EquipmentForm.instance.m_AFPoints[i_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
			{
				return TextLocalization.Language.text("cohtap119") + (_m_NowR1 + "(+" + _m_Add + ")%");
			}else{
				return TextLocalization.Language.text("cohtap119") + (_m_NowR1 + "%");
			}
		}
		// Only reached for numbers outside 0 to 29; OpenUI assigns the null to the label text as
		// is.
		return null;
	}
	
	/// <summary>
	/// Builds the per-level gain text: column 6 alone, with the same text keys and placeholders as
	/// NowResult1. It does not use the slot index or the bonus points, and returns null for numbers
	/// outside 0 to 29.
	/// </summary>
	string NextResult1(int i_AFNumber, int i_ItemNumber)
	{
		// Column 6 is the same step NowResult1 multiplies by (level - 1), so this is the amount
		// one more level adds.
		float _m_NextR1 = (float.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 6)));
		
		// As in NowResult1, numbers 0 to 2 fill "[skill]" with the character-dependent text.
		if(i_AFNumber == 0)
		{
			return TextLocalization.Language.text("cohtap138").Replace("[skill]",TextLocalization.Language.text("cohtap002"+PxTapGameControl.instance.m_Character)) + (_m_NextR1 + "%");
			
		}
		if(i_AFNumber == 1)
		{
			return TextLocalization.Language.text("cohtap133").Replace("[skill]",TextLocalization.Language.text("cohtap004"+PxTapGameControl.instance.m_Character)) + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 2)
		{
			return TextLocalization.Language.text("cohtap131").Replace("[skill]",TextLocalization.Language.text("cohtap004"+PxTapGameControl.instance.m_Character)) + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 3)
		{
			return TextLocalization.Language.text("cohtap137") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 4)
		{
			return TextLocalization.Language.text("cohtap134") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 5)
		{
			return TextLocalization.Language.text("cohtap128") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 6)
		{
			return TextLocalization.Language.text("cohtap142") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 7)
		{
			return TextLocalization.Language.text("cohtap117") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 8)
		{
			return TextLocalization.Language.text("cohtap116") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 9)
		{
			return TextLocalization.Language.text("cohtap130") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 10)
		{
			return TextLocalization.Language.text("cohtap135") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 11)
		{
			return TextLocalization.Language.text("cohtap123") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 12)
		{
			return TextLocalization.Language.text("cohtap125") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 13)
		{
			return TextLocalization.Language.text("cohtap127") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 14)
		{
			return TextLocalization.Language.text("cohtap140") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 15)
		{
			return TextLocalization.Language.text("cohtap136") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 16)
		{
			return TextLocalization.Language.text("cohtap120") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 17)
		{
			return TextLocalization.Language.text("cohtap115") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 18)
		{
			return TextLocalization.Language.text("cohtap126") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 19)
		{
			return TextLocalization.Language.text("cohtap129") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 20)
		{
			return TextLocalization.Language.text("cohtap118") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 21)
		{
			return TextLocalization.Language.text("cohtap121") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 22)
		{
			return TextLocalization.Language.text("cohtap145") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 23)
		{
			return TextLocalization.Language.text("cohtap132") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 24)
		{
			return TextLocalization.Language.text("cohtap141") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 25)
		{
			return TextLocalization.Language.text("cohtap144") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 26)
		{
			return TextLocalization.Language.text("cohtap143") + (_m_NextR1 + "%");
		}
		// Number 27 again puts the value into "[RW]" instead of appending it.
		if(i_AFNumber == 27)
		{
			return (TextLocalization.Language.text("cohtap122").Replace("[RW]", (_m_NextR1 + "%")));
		}
		if(i_AFNumber == 28)
		{
			return TextLocalization.Language.text("cohtap139") + (_m_NextR1 + "%");
		}
		if(i_AFNumber == 29)
		{
			return TextLocalization.Language.text("cohtap119") + (_m_NextR1 + "%");
		}
		// Only reached for numbers outside 0 to 29.
		return null;
	}
	
	/// <summary>
	/// Sets the one ArtifactForm effect field tied to this artifact number to zero, then rebuilds
	/// every owned row's DPS and the m_AFDPS total from the current tables. ItemAFReturn calls it
	/// after the owned rows have been shifted, so the total covers only the artifacts still owned.
	/// </summary>
	public void SetAbility(int i_AFNumber)
	{
		// Each number resets exactly one field; numbers outside 0 to 29 reset none, but the DPS
		// rebuild below still runs.
		if(i_AFNumber == 0)
		{
			ArtifactForm.instance.m_Skill1_CD = 0;
		}
		if(i_AFNumber == 1)
		{
			ArtifactForm.instance.m_Skill2_CD = 0;
		}
		if(i_AFNumber == 2)
		{
			ArtifactForm.instance.m_Skill2_HT = 0;
		}
		if(i_AFNumber == 3)
		{
			ArtifactForm.instance.m_Skill3_CD = 0;
		}
		if(i_AFNumber == 4)
		{
			ArtifactForm.instance.m_Skill3_HT = 0;
		}
		if(i_AFNumber == 5)
		{
			ArtifactForm.instance.m_Skill4_CD = 0;
		}
		if(i_AFNumber == 6)
		{
			ArtifactForm.instance.m_Skill4_HT = 0;
		}
		if(i_AFNumber == 7)
		{
			ArtifactForm.instance.m_Skill5_CD = 0;
		}
		if(i_AFNumber == 8)
		{
			ArtifactForm.instance.m_Skill5_HT = 0;
		}
		if(i_AFNumber == 9)
		{
			ArtifactForm.instance.m_Skill6_CD = 0;
		}
		if(i_AFNumber == 10)
		{
			ArtifactForm.instance.m_Skill6_HT = 0;
		}
		if(i_AFNumber == 11)
		{
			ArtifactForm.instance.m_Crit = 0;
		}
		if(i_AFNumber == 12)
		{
			ArtifactForm.instance.m_TouchDamage = 0;
		}
		if(i_AFNumber == 13)
		{
			ArtifactForm.instance.m_CritDamage = 0;
		}
		if(i_AFNumber == 14)
		{
			// Number 14 is cleared before the loop, so its share of the DPS multiplier is already
			// gone when every row is rebuilt.
			ArtifactForm.instance.m_AFAddDPS_On = 0;
		}
		if(i_AFNumber == 15)
		{
			ArtifactForm.instance.m_Upgrade_SD = 0;
		}
		if(i_AFNumber == 16)
		{
			ArtifactForm.instance.m_AFAddCoin_Off = 0;
		}
		if(i_AFNumber == 17)
		{
			ArtifactForm.instance.m_AFAddCoin_Ordinary = 0;
		}
		if(i_AFNumber == 18)
		{
			ArtifactForm.instance.m_AFAddCoin_On = 0;
		}
		if(i_AFNumber == 19)
		{
			ArtifactForm.instance.m_AFAddCoin_Boss = 0;
		}
		if(i_AFNumber == 20)
		{
			ArtifactForm.instance.m_AFAddCoin_Money = 0;
		}
		if(i_AFNumber == 21)
		{
			ArtifactForm.instance.m_MoneyShow = 0;
		}
		if(i_AFNumber == 22)
		{
			ArtifactForm.instance.m_AF10Coin_Ordinary = 0;
		}
		if(i_AFNumber == 23)
		{
			ArtifactForm.instance.m_PetDeathPossibility = 0;
		}
		if(i_AFNumber == 24)
		{
			ArtifactForm.instance.m_Holy_AD = 0;
		}
		if(i_AFNumber == 25)
		{
			ArtifactForm.instance.m_Level_SD = 0;
		}
		if(i_AFNumber == 26)
		{
			ArtifactForm.instance.m_PetDeathTime = 0;
		}
		if(i_AFNumber == 27)
		{
			ArtifactForm.instance.m_BossHP_SD = 0;
		}
		if(i_AFNumber == 28)
		{
			ArtifactForm.instance.m_BossTime_AD = 0;
		}
		if(i_AFNumber == 29)
		{
			// Number 29 is the other field in the DPS multiplier, and it is likewise cleared
			// before the rebuild.
			ArtifactForm.instance.m_AFAddDPS_Off = 0;
		}

		// The total is set to zero and rebuilt from scratch rather than having the removed
		// artifact's share taken out.
		ArtifactForm.instance.m_AFDPS = 0;
		// Walks the owned rows in slot order; m_DPS[i] lines up with owned row i, not with the
		// artifact number.
		for(int i = 0; i < ArtifactForm.instance.GetAFHaveCount(); i++)
		{
			int _m_Dps;
			// The test goes through the artifact number in column 0 of the owned row, so every row
			// checks its own artifact data, not the removed one.
			if(int.Parse(ArtifactForm.instance.GetAFData(int.Parse (ArtifactForm.instance.GetAFHave(i, 0)), 3)) < 9000)
			{
				// Below 9000 the HeroForm buff is left out: column 5 plus (level + slot points +
				// all points - 1) times column 7. Column 5 = 10, level 3, no points and column 7 =
				// 5 give 10 + 2 * 5 = 20.
				_m_Dps = (int.Parse(ArtifactForm.instance.GetAFData(int.Parse (ArtifactForm.instance.GetAFHave(i,0)), 5)) + (int.Parse(ArtifactForm.instance.GetAFHave(i,2))+(int)EquipmentForm.instance.m_AFPoints[i]+(int)EquipmentForm.instance.m_AllAFPoints-1) * int.Parse(ArtifactForm.instance.GetAFData(int.Parse (ArtifactForm.instance.GetAFHave(i,0)), 7)));
			}else
			{
				// At or above 9000 the buff is added to the level count too, the same split that
				// OpenUI uses for its display.
				_m_Dps = (int.Parse(ArtifactForm.instance.GetAFData(int.Parse (ArtifactForm.instance.GetAFHave(i,0)), 5)) + (int.Parse(ArtifactForm.instance.GetAFHave(i,2))+(int)EquipmentForm.instance.m_AFPoints[i]+(int)EquipmentForm.instance.m_AllAFPoints+(int)HeroForm.instance.m_ChangeBuffAFLeveUp-1) * int.Parse(ArtifactForm.instance.GetAFData(int.Parse (ArtifactForm.instance.GetAFHave(i,0)), 7)));
			}

			// Scales each row by 1 + (m_AFAddDPS_Off + m_AFAddDPS_On) / 100 and truncates to an
			// int. A sum of 100 doubles the value, so 20 becomes 40.
			ArtifactForm.instance.m_DPS[i] = (int)(_m_Dps * (1+(ArtifactForm.instance.m_AFAddDPS_Off+ArtifactForm.instance.m_AFAddDPS_On)/100));
			// The total adds the truncated per-row values, so it matches the sum of the m_DPS
			// entries exactly.
			ArtifactForm.instance.m_AFDPS += ArtifactForm.instance.m_DPS[i];
		}
	}
}
