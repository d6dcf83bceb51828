/*
 * A charging touch-attack object. Update reads the shared touch count from PxTapGameControl and
 * tints and grows the particle objects as it nears 20. At 20 it either deals damage at once (level
 * 1) or enables its collider so a click calls Damage. Levels 1 and 2 expire when m_ActiveTime runs
 * out, and level 2 restarts its timer whenever the count rises.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class NewAttackTouchEffect : MonoBehaviour {
	private float m_ActiveTime;
	private int m_TouchCount;
	private bool m_isEnough;
	public ParticleSystem[] m_Effect;
	public GameObject[] m_EffectObj;
	private string[] m_DamageAT;

	void Update () {
		// Once armed, Update stops until the next Setup clears m_isEnough.
		if(m_isEnough == true)
			return;
		for(int i = 0; i < m_Effect.Length; i++){
			// Charge runs 0 to 1 over counts 0 to 20. A count of 10 gives colour (1, 0.5, 0) and
			// scale 1.5.
			float charge = PxTapGameControl.instance.m_NewAttackTouchCount / 20f;
			m_Effect[i].startColor = new Color(1, 1 - charge, 0, 1);
			m_EffectObj[i].transform.localScale = new Vector3(1 + charge, 1 + charge, 1 + charge);
		}
		// Reaching 20 resets the shared counter on both paths, so charging starts over.
		if(PxTapGameControl.instance.m_NewAttackTouchCount >= 20){
			if(HeroForm.instance.m_TouchAttackState == 1){
				PxTapGameControl.instance.m_NewAttackTouchCount = 0;
				Damage();
				return;
			}else{
				PxTapGameControl.instance.m_NewAttackTouchCount = 0;
				GetComponent<BoxCollider>().enabled = true;
				m_isEnough = true;
				return;
			}
		}

		m_ActiveTime -= Time.deltaTime;
		if(HeroForm.instance.m_TouchAttackState == 2 && PxTapGameControl.instance.m_NewAttackTouchCount > m_TouchCount){
			m_TouchCount = PxTapGameControl.instance.m_NewAttackTouchCount;
			m_ActiveTime = 5f;
		}
		// Level 3 never times out here; it waits for the click.
		if(m_ActiveTime <= 0 && HeroForm.instance.m_TouchAttackState < 3){
			PxTapGameControl.instance.m_NewAttackTouchEffectMax -= 1;
			PxTapGameControl.instance.m_NewAttackTouchCount = 0;
			gameObject.SetActive(false);
			return;
		}
	}

	public void Setup(Vector3 position){
		// A lookup equal to the key counts as no entry, and the defaults are used.
		if(TextLocalization.Language.text("NewattackT") != "NewattackT"){
			m_DamageAT = TextLocalization.Language.text("NewattackT").Split(',');
		}else{
			m_DamageAT = new string[]{"10", "12", "15"};
		}

		transform.position = position;
		m_isEnough = false;
		m_TouchCount = 0;
		for(int i = 0; i < m_Effect.Length; i++){
			m_Effect[i].startColor = new Color(1, 1, 0, 1);
			m_EffectObj[i].transform.localScale = new Vector3(1, 1, 1);
		}

		// Only levels 1 and 2 get a timer; level 3 relies on the level check in Update instead.
		if(HeroForm.instance.m_TouchAttackState == 1 || HeroForm.instance.m_TouchAttackState == 2){
			m_ActiveTime = 5f;
		}
		// The collider stays off until fully charged, so early clicks do nothing.
		GetComponent<BoxCollider>().enabled = false;
		gameObject.SetActive(true);
	}

	public void Close(){
		gameObject.SetActive(false);
	}

	void OnClick(){
		// Clicks are ignored while the touch panel is not active.
		if(!PxTapGameControl.instance.m_TouchPanel.activeInHierarchy)
			return;
		GetComponent<BoxCollider>().enabled = false;
		Damage();
	}

	public void Damage(){
		// Lowers the control's count of live touch effects, just as the timeout path does.
		PxTapGameControl.instance.m_NewAttackTouchEffectMax -= 1;
		float damage = 1f;
		if(HeroForm.instance.m_TouchAttackState == 0){
			damage = 1f;
		}else if(HeroForm.instance.m_TouchAttackState == 1){
			damage = float.Parse(m_DamageAT[0]);
		}else if(HeroForm.instance.m_TouchAttackState == 2){
			damage = float.Parse(m_DamageAT[1]);
		}else if(HeroForm.instance.m_TouchAttackState == 3){
			damage = float.Parse(m_DamageAT[2]);
		}
		
		PxTapGameControl.instance.m_NowBakemono.Damage(0, HeroForm.instance.GetAllTouchDamage(), damage, true, false, true, false);
		PxTapGameControl.instance.m_BossHP = PxTapGameControl.instance.m_NowBakemono.HP;
		PxTapGameControl.instance.BakemonoisDeath(PxTapGameControl.instance.m_BossHP );
		gameObject.SetActive(false);
		
		MasterAudio.PlaySoundAndForget("NasBoom");
		GFX Boom = ObjectPool.instance.GetObj<GFX>("NewAttackBoom");
		if(Boom != null){
			Boom.Setup(transform.position);
		}
	}
}
