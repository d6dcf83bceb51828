/*
 * Runs one slide-attack target. Setup places it, tilts it to a random angle within a quarter
 * picked from its position, measures the distance to m_Aims and starts a countdown shown through
 * FloatTextPanel. NGUI's OnPress records where a press starts; on release it checks the drag
 * length and how close the release point is to the aim. A hit calls Damage, except at level 1,
 * where hits first charge a shared energy count to five. Damage values come from a comma-separated
 * localization entry, with built-in defaults.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class NewAttackSlideEffect : MonoBehaviour {

	public float m_Distance;
	private Vector3 m_StartPos;

	public GameObject m_Aims;
	public GameObject m_To;
	/// <summary>
	/// Countdown lengths. Level 3 picks one at random; other levels always use the first, 5 s.
	/// </summary>
	private float[] m_TimeLimit = {5f, 1f, 1.5f};
	private float m_Angle;
	private string[] m_DamageAS;
	private int m_ChooseTime;
	/// <summary>
	/// Multipliers that pair with the m_TimeLimit index and are used only at level 3: the 1 s limit
	/// gives ×10.
	/// </summary>
	private float[] m_DamageBasu = {1f, 10f, 3f};

	public void Setup(Vector3 position){
		// A lookup that returns the key itself is taken as no entry, and the defaults are used.
		if(TextLocalization.Language.text("NewattackS") != "NewattackS"){
			m_DamageAS = TextLocalization.Language.text("NewattackS").Split(',');
		}else{
			m_DamageAS = new string[] {"250", "52", "55"};
		}

		transform.position = position;
		m_To.transform.localScale = Vector3.one;
		// Picks the angle range from the signs of x and of y − 0.55; upper right gives 180 to 270.
		// A position with x exactly 0 or y exactly 0.55 matches no branch and keeps the last
		// angle.
		if(transform.position.x > 0 && transform.position.y > 0.55f){
			m_Angle = Random.Range(180f, 270f);
		}else if(transform.position.x < 0 && transform.position.y > 0.55f){
			m_Angle = Random.Range(270f, 360f);
		}else if(transform.position.x > 0 && transform.position.y < 0.55f){
			m_Angle = Random.Range(90f, 180f);
		}else if(transform.position.x < 0 && transform.position.y < 0.55f){
			m_Angle = Random.Range(0f, 90f);
		}
		transform.localEulerAngles = new Vector3(0,0,m_Angle);
		// The world-space drag length that OnPress requires.
		m_Distance = Vector3.Distance(transform.position, m_Aims.transform.position);

		if(HeroForm.instance.m_SlideAttackState == 3){
			m_ChooseTime = Random.Range(0, m_TimeLimit.Length);
		}else{
			m_ChooseTime = 0;
		}
		gameObject.SetActive(true);
		FloatTextPanel.EffectTxtShow(m_TimeLimit[m_ChooseTime]+"s", 24, new Color(1f,0.6f,0f), transform.position);
		StartCoroutine(StartUp());
	}

	IEnumerator StartUp(){
		// Shows the full time for 0.5 s before counting down.
		yield return new WaitForSeconds(0.5f);
		float _time = m_TimeLimit[m_ChooseTime];
		while(_time > 0){
			// A 1.5 s limit runs about 15 ticks. Max keeps float drift from showing a negative
			// value.
			_time-= 0.1f;
			FloatTextPanel.EffectTxtSet((Mathf.Max(_time, 0)).ToString("0.0")+"s", 24);
			yield return new WaitForSeconds(0.1f);
		}

		FloatTextPanel.EffectTxtClose();
		// On timeout the control's active-effect counter is reset and the target hides without
		// doing damage.
		PxTapGameControl.instance.m_NewAttackSlideEffectMax = 0;
		gameObject.SetActive(false);
	}

	void OnPress(bool i_State){
		if(i_State){ //tap with touch
			m_To.transform.localScale = new Vector3(3f,3f,3f);
			m_StartPos = Input.mousePosition;
		}else{ //up with touch
			// Turns the pixel drag into a length compared with m_Distance. A 300 px drag gives
			// 0.05 + 300 × 0.0015625 = 0.51875.
			float distance = 0.05f+Vector3.Distance(m_StartPos, Input.mousePosition) * 0.0015625f;
			Vector3 clickedPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			float aimToClickDist = Vector3.Distance(clickedPosition,m_Aims.transform.position);
			// A hit needs both a long enough drag and a release within 0.15 world units of the
			// aim.
			if(distance >= m_Distance && aimToClickDist <= 0.15f){
				FloatTextPanel.EffectTxtClose();
				if(HeroForm.instance.m_SlideAttackState == 1){
					PxTapGameControl.instance.m_NewAttackSlideEnergy += 1;
					// Every fifth level-1 hit deals damage and resets the energy. Hits before that
					// play an effect, set the show time to 5 and hide the target.
					if(PxTapGameControl.instance.m_NewAttackSlideEnergy == 5){
						Damage();
						PxTapGameControl.instance.m_NewAttackSlideEnergy = 0;
					}else{
						MasterAudio.PlaySoundAndForget("NasE");

						GFX levelUp = ObjectPool.instance.GetObj<GFX>("LevelUP");
						if(levelUp != null){
							levelUp.Setup(m_Aims.transform.position);
						}
						PxTapGameControl.instance.m_NewAttackSlideEffectMax = 0;
						PxTapGameControl.instance.m_NewAttackSlideShowTime = 5f;
						gameObject.SetActive(false);
					}
				}else{
					Damage();
				}
			}else{
				// A miss undoes the enlargement made when the press began.
				m_To.transform.localScale = Vector3.one;
			}
		}
	}

	public void Damage(){
		PxTapGameControl.instance.m_NewAttackSlideEffectMax = 0;
		float damage = 1f;
		if(HeroForm.instance.m_SlideAttackState == 0){
			damage = 1f;
		}else if(HeroForm.instance.m_SlideAttackState == 1){
			damage = float.Parse(m_DamageAS[0]);
		}else if(HeroForm.instance.m_SlideAttackState == 2){
			damage = float.Parse(m_DamageAS[1]);
		}else if(HeroForm.instance.m_SlideAttackState == 3){
			// At level 3 the base value is multiplied, so the default "55" with the 1 s limit
			// gives 550.
			damage = float.Parse(m_DamageAS[2]) * m_DamageBasu[m_ChooseTime];
		}
		
		PxTapGameControl.instance.m_NowBakemono.Damage(0, HeroForm.instance.GetAllTouchDamage(), damage, true, false, false, true);
		PxTapGameControl.instance.m_BossHP = PxTapGameControl.instance.m_NowBakemono.HP;
		PxTapGameControl.instance.BakemonoisDeath(PxTapGameControl.instance.m_BossHP );
		gameObject.SetActive(false);
		
		MasterAudio.PlaySoundAndForget("NasBoom");

		GFX Boom = null;
		// Level 0 gets no hit effect, because Boom stays null.
		if(HeroForm.instance.m_SlideAttackState == 1 || HeroForm.instance.m_SlideAttackState == 2){
			Boom = ObjectPool.instance.GetObj<GFX>("NewAttackRedChopped");
		}else if(HeroForm.instance.m_SlideAttackState == 3){
			Boom = ObjectPool.instance.GetObj<GFX>("NewAttackBlackChopped");
		}
		if(Boom != null){
			Boom.Setup(PxTapGameControl.instance.m_NowBakemono.transform.position);
		}
	}
}
