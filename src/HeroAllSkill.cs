/*
 * Fills and shows the hero skill overview. It covers the player's name, level and damage, the
 * current character's icon, six hero skills with their duration, cooldown and effect text, and two
 * extra skills read from `OtherSkillForm` slots 0 and 1. The values come from singleton forms
 * (`HeroSkillForm`, `HeroForm`, `EquipmentForm`, `ArtifactForm`, `OtherSkillForm`) and the game
 * server's player and guild data. `OpenUI` does all the filling and then activates the object.
 * `SkillMessage` builds each effect line, and `UDTime` and `CDTime` turn artifact percentages into
 * multipliers for the duration and cooldown.
 */
using UnityEngine;

using TextLocalization;


public class HeroAllSkill : MonoBehaviour
{
	public UILabel m_HeroName;

	public UILabel m_HeroLv;
	
	public UILabel m_HeroDMG;

	/// <summary>
	/// One icon per character, indexed by `PxTapGameControl.instance.m_Character`.
	/// </summary>
	public UISprite[] m_HeroIcon;

	public UISprite[] m_SkillIcon;

	public UILabel[] m_SkillName;

	public UILabel[] m_SkillText;

	public UILabel[] m_SkillUD;

	public UILabel[] m_SkillCD;

	public UISprite m_FSIcon;

	public UILabel m_FSName;

	public UILabel m_FSText;

	public UILabel m_FSUD;

	public UILabel m_FSCD;

	public UISprite m_GSIcon;
	
	public UILabel m_GSName;
	
	public UILabel m_GSText;
	
	public UILabel m_GSUD;

	public UILabel m_GSCD;

	/// <summary>
	/// The hero skill arrays must hold at least six entries, because the loop below indexes 0 to 5.
	/// </summary>
	public void OpenUI()
	{
		// All character icons are hidden first, so only the current one stays visible after the
		// next step.
		for( int i = 0; i < m_HeroIcon.Length; i ++ )
		{
			m_HeroIcon[i].SetActive( false );
		}

		m_HeroName.text = PXSave.instance.playerName;

		m_HeroLv.text = PxTapGameControl.instance.m_CharacterLV.ToString();

		m_HeroDMG.text = ACValue.instance.SetString( HeroForm.instance.GetDMG() );

		m_HeroIcon[ PxTapGameControl.instance.m_Character ].SetActive( true );

		for( int i = 0; i < 6; i ++ )
		{
			m_SkillIcon[i].spriteName = HeroSkillForm.instance.GetSkillIconName( PxTapGameControl.instance.m_Character , i );

			m_SkillName[i].text = HeroSkillForm.instance.GetSkillName( PxTapGameControl.instance.m_Character , i );

			// Shown duration is the base duration times the artifact rate. For example, a base of
			// 30 with `m_Skill2_HT` = 20 shows 30 × 1.2 = 36.
			m_SkillUD[i].text = "" + HeroSkillForm.instance.GetDurationTime( i ) * UDTime( i );

			// Shown cooldown is the base cooldown times (1 − artifact CD percent / 100). For
			// example, a base of 600 with a 10% artifact shows 540.
			m_SkillCD[i].text = "" + HeroSkillForm.instance.GetCoolDown( i ) * CDTime( i );

			m_SkillText[i].text = SkillMessage( i );
		}

		int _lv = 0;

		// Slot 0 takes its level from the player's own xp, but only when its state is above 0;
		// otherwise the figures are shown for level 1.
		if( OtherSkillForm.GetSkillState( 0 ) > 0 )
		{
			_lv = OtherSkillForm.ExpToLv( 0 , ZallaDexLogin.GameServer.playerStats["xp"].AsInt );
		}
		else
		{
			_lv = 1;
		}

		m_FSIcon.spriteName = OtherSkillForm.GetSkillIcon( 0 );
		
		m_FSName.text = Language.text( OtherSkillForm.GetSkillName( 0 ) );

		// At level 3 this slot shows ×1.15, a duration of 60 and a cooldown of 2700. Both slots
		// share the duration and cooldown formulas but differ in their per-level multiplier.
		m_FSText.text = Language.text( "cohtap034" ) + " x " + ( 1f + _lv * 0.05f );
		
		m_FSUD.text = ( 15 + 15 * _lv ).ToString();
		
		m_FSCD.text = ( 3150 - 150 * _lv ).ToString();


		// Slot 1 takes its level from the guild xp, also falling back to level 1 when its state is
		// 0 or below.
		if( OtherSkillForm.GetSkillState( 1 ) > 0 )
		{
			_lv = OtherSkillForm.ExpToLv( 1 , ZallaDexLogin.GameServer.GuildDetails.xp );
		}
		else
		{
			_lv = 1;
		}

		m_GSIcon.spriteName = OtherSkillForm.GetSkillIcon( 1 );
		
		m_GSName.text = Language.text( OtherSkillForm.GetSkillName( 1 ) );
		
		m_GSText.text = Language.text( "cohtap032" ) + " x " + ( 1f + _lv * 0.1f );

		m_GSUD.text = ( 15 + 15 * _lv ).ToString();

		m_GSCD.text = ( 3150 - 150 * _lv ).ToString();

		// The panel is activated only after every label has been filled.
		gameObject.SetActive( true );
	}
	
	/// <summary>
	/// Each case has three forms. A positive buff level adds a bonus in NGUI colour markup,
	/// `[0044FF]…[-]`. Equipment points alone add a plain "(+n)". Otherwise no bonus is shown. The
	/// bonus is always floor((points for this skill + all-skill points + buff level) × skill
	/// function × hero addition). Indexes outside 0–5 return an empty string.
	/// </summary>
	string SkillMessage( int i_SkillNumber )
	{
		string _Text = string.Empty;
		
		switch( i_SkillNumber )
		{
		case 0:
			
			if( (int)HeroForm.instance.m_ChangeBuffSkillLevel > 0 )
			{
				// Base value for skill 0 is floor(function × (level + 1) × addition). For example,
				// function 2, level 4 and addition 1 give ×10.
				_Text = Language.text("cohtap003") + "×" + Mathf.Floor( HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) + 1 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) +
					"([0044FF]+" + Mathf.Floor( ( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + "[-])";
			}
			else if( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0 )
			{
				// This branch runs only when the buff level is 0 or less, so adding it to the
				// bonus sum leaves the equipment points as the main part.
				_Text = Language.text("cohtap003") + "×" + Mathf.Floor( HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) + 1 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) +
					"(+" + Mathf.Floor( ( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + ")";
			}
			else
			{
				_Text = Language.text("cohtap003") + "×" + Mathf.Floor( HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) + 1 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] );
			}
			
			break;

		case 1:
			
			if( (int)HeroForm.instance.m_ChangeBuffSkillLevel > 0 )
			{
				// Base value for skill 1 is floor((level × function + 4) × addition). Level 3,
				// function 2 and addition 1.5 give 15, and 2 bonus points give "(+6)".
				_Text = Language.text("cohtap005") + Mathf.Floor( ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) + 4 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) +
					"([0044FF]+" + Mathf.Floor( ( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + "[-])" + Language.text("cohtap006");
			}
			else if( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0 )
			{
				_Text = Language.text("cohtap005") + Mathf.Floor( ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) + 4 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) +
					"(+" + Mathf.Floor( ( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + ")" + Language.text("cohtap006");
			}
			else
			{
				_Text = Language.text("cohtap005") + Mathf.Floor( ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) + 4 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + Language.text("cohtap006");
			}
			
			break;
		case 2:
			
			if( (int)HeroForm.instance.m_ChangeBuffSkillLevel > 0 )
			{
				// Skill 2 scales the function by 100 for a percent display, in both the base and
				// the bonus. Level 2 and function 0.05 give floor(2 × 0.05 × 100 + 14) = 24%.
				_Text = Language.text("cohtap008") + Mathf.Floor( ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * 100 + 14 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + 
					"([0044FF]+" + Mathf.Floor( ( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * 100 * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + "[-])%";
			}
			else if( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0 )
			{
				_Text = Language.text("cohtap008") + Mathf.Floor( ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * 100 + 14 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + 
					"(+" + Mathf.Floor( ( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * 100 * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + ")%";
			}
			else
			{
				_Text = Language.text("cohtap008") + Mathf.Floor( ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * 100 + 14 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "%";
			}
			
			break;
		case 3:
			
			if( (int)HeroForm.instance.m_ChangeBuffSkillLevel > 0 )
			{
				// Skill 3 uses an offset of 100 and wraps the number between two localized texts.
				_Text = Language.text("cohtap010") + Mathf.Floor( ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) + 100 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) +
					"([0044FF]+" + Mathf.Floor( ( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + "[-])" + Language.text("cohtap011");
			}
			else if( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0 )
			{
				_Text = Language.text("cohtap010") + Mathf.Floor( ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) + 100 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) +
					"(+" + Mathf.Floor( ( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + ")" + Language.text("cohtap011");
			}
			else
			{
				_Text = Language.text("cohtap010") + Mathf.Floor( ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) + 100 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + Language.text("cohtap011");
			}
			
			break;
		case 4:
			
			if( (int)HeroForm.instance.m_ChangeBuffSkillLevel > 0 )
			{
				// Skill 4 uses an offset of 40 and adds a percent sign, but unlike skill 2 it does
				// not multiply by 100.
				_Text = Language.text("cohtap013") + Mathf.Floor( ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) + 40 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + 
					"([0044FF]+" + Mathf.Floor( ( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + "[-])%";
			}
			else if( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0 )
			{
				_Text = Language.text("cohtap013") + Mathf.Floor( ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) + 40 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + 
					"(+" + Mathf.Floor( ( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + ")%";
			}
			else
			{
				_Text = Language.text("cohtap013") + Mathf.Floor( ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) + 40 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "%";
			}
			
			break;
		case 5:
			
			if( (int)HeroForm.instance.m_ChangeBuffSkillLevel > 0 )
			{
				// Skill 5 uses an offset of 10 and is wrapped between two localized texts, like
				// skill 3.
				_Text = Language.text("cohtap015") + Mathf.Floor( ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) + 10 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) +
					"([0044FF]+" + Mathf.Floor( ( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + "[-])" + Language.text("cohtap016");
			}
			else if( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0 )
			{
				_Text = Language.text("cohtap015") + Mathf.Floor( ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) + 10 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) +
					"(+" + Mathf.Floor( ( (int)EquipmentForm.instance.m_SkillPoints[ i_SkillNumber ] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + ")" + Language.text("cohtap016");
			}
			else
			{
				_Text = Language.text("cohtap015") + Mathf.Floor( ( HeroSkillForm.instance.GetSkillLv( i_SkillNumber ) * HeroSkillForm.instance.GetSkillFunction( i_SkillNumber ) + 10 ) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber] ) + Language.text("cohtap016");
			}
			
			break;
		}
		
		return _Text;
	}

	/// <summary>
	/// Duration multiplier from artifacts: 1 + percent / 100. Skill 0 is always 1, and any index
	/// outside 0–5 returns 0.
	/// </summary>
	float UDTime( int i_SkillNumber )
	{
		float _rate = 0f;
		
		switch( i_SkillNumber )
		{
		case 0:
			
			_rate = 1f;
			
			break;
		case 1:
			
			// An `m_Skill2_HT` of 25 gives 1.25.
			_rate = 1f + ( ArtifactForm.instance.m_Skill2_HT / 100f );
			
			break;
		case 2:
			
			_rate = 1f + ( ArtifactForm.instance.m_Skill3_HT / 100f );
			
			break;
		case 3:
			
			_rate = 1f + ( ArtifactForm.instance.m_Skill4_HT / 100f );
			
			break;
		case 4:
			
			_rate = 1f + ( ArtifactForm.instance.m_Skill5_HT / 100f );
			
			break;
		case 5:
			
			_rate = 1f + ( ArtifactForm.instance.m_Skill6_HT / 100f );
			
			break;
		}
		
		return _rate;
	}
	
	/// <summary>
	/// Cooldown multiplier from artifacts: 1 − percent / 100. For example, 10 gives 0.9. Indexes
	/// outside 0–5 return 0.
	/// </summary>
	float CDTime( int i_SkillNumber )
	{
		float _rate = 0f;
		
		switch( i_SkillNumber )
		{
		case 0:
			
			_rate = 1f - ( ArtifactForm.instance.m_Skill1_CD / 100f );
			
			break;
		case 1:
			
			_rate = 1f - ( ArtifactForm.instance.m_Skill2_CD / 100f );
			
			break;
		case 2:
			
			_rate = 1f - ( ArtifactForm.instance.m_Skill3_CD / 100f );
			
			break;
		case 3:
			
			_rate = 1f - ( ArtifactForm.instance.m_Skill4_CD / 100f );
			
			break;
		case 4:
			
			_rate = 1f - ( ArtifactForm.instance.m_Skill5_CD / 100f );
			
			break;
		case 5:
			
			_rate = 1f - ( ArtifactForm.instance.m_Skill6_CD / 100f );
			
			break;
		}
		
		return _rate;
	}
}
