/*
 * Drives the panel for guild skill slot 1: it shows the skill's level and experience, and it runs
 * the timed active and cooldown phases when the icon is clicked. The slot's state number, usage
 * time and multiplier live in arrays on `OtherSkillForm.instance`, and this class reads and writes
 * them. `SetSkill` sends a guild query, and its callback lays out the panel from the guild
 * membership and the stored state. A click moves state 1 to 2 and starts `SkillStart`. That
 * coroutine ends by setting state 3 and starting `SkillCDtime`, which returns the slot to state 1
 * once the stored usage time has passed.
 */
using UnityEngine;
using System.Collections;

using TextLocalization;

public class GuildSkill : MonoBehaviour
{
	public UISprite m_Icon;
	
	public UILabel m_TimeTxt;

	public UISprite m_CDMask;
	
	public UISprite m_StartMask;

	/// <summary>
	/// Guild skill level worked out from guild xp in `OnSetGuild`. It scales the multiplier (1 +
	/// level × 0.1), the active time (15 + 15 × level s) and the cooldown (3150 − 150 × level s).
	/// </summary>
	private int m_Lv;
	
	public UILabel m_SkillName;

	public UILabel m_SkillUit;

	public UISprite m_SkillIcon;
	
	public UILabel m_SkillLv;

	public GameObject m_Exp;

	public UISprite m_ExpBar;
	
	public UILabel m_ExpValue;

	public HeroSkillInOf m_SkillInof;

	/// <summary>
	/// The main icon starts the skill, and the skill icon opens the info panel.
	/// </summary>
	void Start()
	{
		UIEventListener.Get( m_Icon.gameObject ).onClick = OnSkill;

		UIEventListener.Get( m_SkillIcon.gameObject ).onClick = OnSkillInOf;
	}

	public void SetSkill()
	{
		ZallaDexLogin.GameServer.guildQuery( ZallaDexLogin.GuildAction.memberList , ZallaDexLogin.GameServer.playerInfo.guildID , OnSetGuild );
	}
	
	/// <summary>
	/// The error and message arguments are not read; only the player's guild id, the guild role and
	/// the guild xp decide the layout.
	/// </summary>
	void OnSetGuild( string error , string message )
	{
		if( ZallaDexLogin.GameServer.playerInfo.guildID > 0 )
		{
			if( ZallaDexLogin.GameServer.playerInfo.guildRole > 0 )
			{
				// Only a role strictly between 0 and 99 gets the levelled skill. A role of 0 or
				// less, 99 or more, or no guild shows level 0 and hides the controls.
				if( ZallaDexLogin.GameServer.playerInfo.guildRole < 99 )
				{
					m_Lv = OtherSkillForm.ExpToLv( 1 , ZallaDexLogin.GameServer.GuildDetails.xp );

					OtherSkillForm.instance.m_Utility[1] = 1f;

					m_SkillLv.text = m_Lv.ToString();

					m_SkillIcon.spriteName = OtherSkillForm.GetSkillIcon( 1 );

					m_SkillName.text = Language.text( OtherSkillForm.GetSkillName( 1 ) );

					m_SkillUit.text = Language.text( "cohtap032" ) + " x " + ( 1f + m_Lv * 0.1f );

					m_Icon.SetActive( true );

					m_Exp.SetActive( true );

					// Experience bar: the current xp over the value that `ExpBar` returns for that
					// xp.
					m_ExpBar.fillAmount = ZallaDexLogin.GameServer.GuildDetails.xp / OtherSkillForm.ExpBar( 1 , ZallaDexLogin.GameServer.GuildDetails.xp );

					m_ExpValue.text = "Exp " + ZallaDexLogin.GameServer.GuildDetails.xp + " / " + OtherSkillForm.ExpBar( 1 , ZallaDexLogin.GameServer.GuildDetails.xp );

					if( OtherSkillForm.GetSkillState( 1 ) == 1 )
					{
						m_TimeTxt.SetActive( false );

						m_CDMask.SetActive( false );
						
						m_StartMask.SetActive( false );
					}
					else if( OtherSkillForm.GetSkillState( 1 ) == 2 )
					{
						m_TimeTxt.SetActive( true );
						
						m_CDMask.SetActive( true );
						
						m_StartMask.SetActive( false );

						// A slot found in state 2 while refreshing is moved straight to cooldown,
						// which runs from the current server time. At level 2 that is 3150 − 300 =
						// 2850 s.
						OtherSkillForm.instance.m_UsageTime[1] = ZallaDexLogin.GameServer.ServerTime.AddSeconds( 3150 - 150 * m_Lv ).ToString();

						OtherSkillForm.instance.m_SkillState[1] = 3;

						StartCoroutine( SkillCDtime() );
					}
					else if( OtherSkillForm.GetSkillState( 1 ) == 3 )
					{
						m_TimeTxt.SetActive( true );

						m_CDMask.SetActive( true );

						m_StartMask.SetActive( false );

						StartCoroutine( SkillCDtime() );
					}
					else
					{
						// Any other state value, such as 0, is reset to 1 with no timers showing.
						OtherSkillForm.instance.m_SkillState[1] = 1;

						m_TimeTxt.SetActive( false );
						
						m_CDMask.SetActive( false );
						
						m_StartMask.SetActive( false );
					}
				}
				else
				{
					m_SkillLv.text = 0.ToString();
					
					m_SkillIcon.spriteName = OtherSkillForm.GetSkillIcon( 1 );
					
					m_SkillName.text = Language.text( OtherSkillForm.GetSkillName( 1 ) );
					
					m_SkillUit.text = Language.text( "learningskill" ) + "," + Language.text( "Gtxt" );
					
					m_Icon.SetActive( false );

					m_TimeTxt.SetActive( false );

					m_CDMask.SetActive( false );

					m_StartMask.SetActive( false );

					m_Exp.SetActive( false );

					OtherSkillForm.instance.m_Utility[1] = 1f;
				}
			}
			else
			{
				m_SkillLv.text = 0.ToString();
				
				m_SkillIcon.spriteName = OtherSkillForm.GetSkillIcon( 1 );
				
				m_SkillName.text = Language.text( OtherSkillForm.GetSkillName( 1 ) );
				
				m_SkillUit.text = Language.text( "learningskill" ) + "," + Language.text( "Gtxt" );
				
				m_Icon.SetActive( false );

				m_TimeTxt.SetActive( false );
				
				m_CDMask.SetActive( false );

				m_StartMask.SetActive( false );

				m_Exp.SetActive( false );
				
				OtherSkillForm.instance.m_Utility[1] = 1f;
			}
		}
		else
		{
			m_SkillLv.text = 0.ToString();
			
			m_SkillIcon.spriteName = OtherSkillForm.GetSkillIcon( 1 );
			
			m_SkillName.text = Language.text( OtherSkillForm.GetSkillName( 1 ) );
			
			m_SkillUit.text = Language.text( "learningskill" ) + "," + Language.text( "Gtxt" );
			
			m_Icon.SetActive( false );

			m_TimeTxt.SetActive( false );
			
			m_CDMask.SetActive( false );

			m_StartMask.SetActive( false );

			m_Exp.SetActive( false );
			
			OtherSkillForm.instance.m_Utility[1] = 1f;
		}
	}
	
	/// <summary>
	/// Re-applies the localized texts, using the level from the last `OnSetGuild`.
	/// </summary>
	public void SetLang()
	{
		m_SkillName.text = Language.text( OtherSkillForm.GetSkillName( 1 ) );

		m_SkillUit.text = Language.text( "cohtap032" ) + " x " + ( 1f + m_Lv * 0.1f );
	}

	/// <summary>
	/// Only state 1 can start the skill; states 0, 2 and 3 ignore the click.
	/// </summary>
	void OnSkill( GameObject go )
	{
		if( OtherSkillForm.GetSkillState( 1 ) == 0 || OtherSkillForm.GetSkillState( 1 ) == 2 || OtherSkillForm.GetSkillState( 1 ) == 3 )
		{
			return;
		}

		OtherSkillForm.instance.m_SkillState[1] = 2;
		
		m_StartMask.SetActive( true );	

		m_StartMask.fillAmount = 1f;

		m_TimeTxt.SetActive( true );
		
		m_CDMask.SetActive( false );

		StartCoroutine( SkillStart() );
	}

	void OnSkillInOf( GameObject go )
	{
		m_SkillInof.OpenUIFG( 1 );
	}

	/// <summary>
	/// The cooldown end is stored at the start of activation, so the active period is counted
	/// inside the cooldown. At level 2 the skill is active for 45 s with a ×1.2 multiplier, and the
	/// cooldown ends 2850 s after the click.
	/// </summary>
	IEnumerator SkillStart()
	{
		double _all = 3150 - 150 * m_Lv;

		OtherSkillForm.instance.m_Utility[1] = 1f + m_Lv * 0.1f;

		OtherSkillForm.instance.m_UsageTime[1] = ZallaDexLogin.GameServer.ServerTime.AddSeconds( _all ).ToString();

		System.DateTime _endTime = ZallaDexLogin.GameServer.ServerTime.AddSeconds( 15 + 15 * m_Lv );

		System.TimeSpan _left = _endTime.Subtract( ZallaDexLogin.GameServer.ServerTime );

		// The pooled effect can be missing, so every use of it below is checked for null.
		GFXS _skillG = ObjectPool.instance.GetObj<GFXS>( "SkillG" );

		PxTapGameControl.instance.UpdateUI( null , null );

		if( _skillG != null )
		{
			_skillG.SetOpen( PxTapGameControl.instance.m_NowCharacter.transform.position );
		}

		// Runs once per fixed update, keeping the effect on the current character and redrawing
		// the countdown until the server time passes the end time.
		while( _left.TotalMilliseconds > 0 )
		{
			if( _skillG != null )
			{
				_skillG.transform.position = PxTapGameControl.instance.m_NowCharacter.transform.position;
			}
			
			_left = _endTime.Subtract( ZallaDexLogin.GameServer.ServerTime );

			// Remaining share of the active time: with 30 s of 45 s left, the mask fill is 30000 /
			// 45000 ≈ 0.67.
			m_StartMask.fillAmount = (float)_left.TotalMilliseconds/((15 + 15 * m_Lv)*1000);

			m_TimeTxt.text = ( (int)(_left.TotalSeconds / 60 )).ToString("00") + ":" + ((int)(_left.TotalSeconds % 60 )).ToString("00");

			yield return new WaitForFixedUpdate();
		}

		if( _skillG != null )
		{
			_skillG.SetClose();
		}

		// Puts the multiplier back and switches to cooldown before the UI refresh, so the refresh
		// sees the normal value.
		OtherSkillForm.instance.m_Utility[1] = 1f;

		m_StartMask.fillAmount = 0f;

		m_StartMask.SetActive( false );

		OtherSkillForm.instance.m_SkillState[1] = 3;

		m_CDMask.fillAmount = 1f;

		m_CDMask.SetActive( true );

		PxTapGameControl.instance.UpdateUI( null , null );

		StartCoroutine( SkillCDtime() );
	}

	/// <summary>
	/// Polls every 0.1 s and stops as soon as the state is no longer 3, so a state change made
	/// elsewhere ends the loop.
	/// </summary>
	IEnumerator SkillCDtime()
	{
		while( true )
		{
			if( OtherSkillForm.GetSkillState( 1 ) == 3 )
			{
				// The usage time is kept as a string made with `DateTime.ToString`, so it is
				// parsed back here with `Convert.ToDateTime`.
				System.DateTime _cdtime = System.Convert.ToDateTime( OtherSkillForm.GetSkillUsage( 1 ) );
				
				System.TimeSpan _left = _cdtime.Subtract( ZallaDexLogin.GameServer.ServerTime );
				
				int _mm = _left.Minutes;

				int _ss = _left.Seconds;

				m_TimeTxt.text = _mm.ToString("00") + ":" + _ss.ToString("00");

				m_CDMask.fillAmount = (float)(_left.TotalMilliseconds/((3150 - 150 * m_Lv)*1000));

				// Once the stored time has passed, the slot becomes usable again (state 1) and the
				// cooldown visuals are hidden.
				if( _left.TotalMilliseconds <= 0 )
				{
					OtherSkillForm.instance.m_SkillState[1] = 1;
					
					m_TimeTxt.SetActive( false );
					
					m_CDMask.SetActive( false );
				
					break;
				}
			}
			else
			{
				break;
			}

			yield return new WaitForSeconds( 0.1f );
		}
	}
}
