/*
 * Runs the scrolling battle background. Init fills the two map-name tables. The load methods each
 * create a BattleMapItem prefab from Resources under "Map/", parent it to m_MapList and open it
 * with m_MapScale. While active, Update sends a running scroll distance to the current map.
 * SetSpeed uses coroutines to ease an extra speed modifier up or down, stopping whichever routine
 * would fight the new one. Init must run before any load, because the tables are only filled
 * there.
 */
using UnityEngine;
using System.Collections;

public class LevelSceneBG : MonoBehaviour {

	/// <summary>
	/// Indexed by level number, so LoadLevel(3) loads "Map/harbor_4"; an index outside 0 to 9
	/// throws.
	/// </summary>
	public string[] m_BGList;
	public string[] m_BossBG;
	public BattleMapItem m_NowBGT;
	public Transform m_MapList; 
	public UISprite m_MapScale;
	public GameObject m_Effect;
	public GameObject m_Dust;
	public GameObject m_MagicArray;
	public UITexture m_Reflective;
	public UISprite m_LevelMassageFrom;
	public UILabel m_LevelMassageTxt;
	public UISprite m_WarningLine;
	public GameObject m_Warning;
	public GFX m_BossShow;
	public float m_scrollSpeed;
	public AnimationCurve m_LowerCurve;
	/// <summary>
	/// Added on top of m_scrollSpeed; only AddSpeed and LowerSpeed change it.
	/// </summary>
	private float m_speedModifier;
	/// <summary>
	/// Only grows and is never reset here, so each map receives an absolute distance rather than a
	/// per-frame step.
	/// </summary>
	private float m_totalMovement;
	private bool m_Active;
	private Coroutine m_LowerRoutine;
	private Coroutine m_AddRoutine;

	public void Init(){
		m_BGList = new string[]{"plain_1","forest_2","river_3","harbor_4","snow_5","ocean_6","siege_7","mountains_8","swamp_9","desert_10"};
		m_BossBG = new string[]{"devildom_DailyBoss1","ruins_DailyBoss2","temple_DailyBoss3"};
	}
	
	// Update is called once per frame
	void Update () {
		if (!m_Active)
			return;

		// Example: speed 2, modifier 1 and deltaTime 0.02 add 0.06 this frame.
		m_totalMovement += Time.deltaTime * (m_scrollSpeed+m_speedModifier);


		if(m_NowBGT != null){
			m_NowBGT.UpdateMap(m_totalMovement);
		}
	}

	public void LoadLevel(int i_level){
		m_Active = true;
		m_NowBGT = Instantiate(Resources.Load<BattleMapItem>("Map/"+m_BGList[i_level]), Vector3.zero, Quaternion.identity, m_MapList);
		m_NowBGT.transform.localScale = new Vector3(1,1,1);
		m_NowBGT.OpenMap(m_MapScale);
	}
	public void ExchangeLevel(int i_level){
		// Needs an earlier load to have set m_NowBGT; the old map is closed before the reference
		// is replaced.
		m_NowBGT.CloseMap();
		m_NowBGT = Instantiate(Resources.Load<BattleMapItem>("Map/"+m_BGList[i_level]), Vector3.zero, Quaternion.identity, m_MapList);
		m_NowBGT.transform.localScale = new Vector3(1,1,1);
		m_NowBGT.OpenMap(m_MapScale);
	}

	public void LoadDailyBoss(){
		m_NowBGT.CloseMap();
		// Chooses the boss background by taking the saved daily boss value modulo the length of
		// the control's daily boss list.
		m_NowBGT = Instantiate(Resources.Load<BattleMapItem>("Map/"+m_BossBG[(int)PXSave.instance.DailyBoss%PxTapGameControl.instance.m_LevelBakemono.m_DailyBoss.Length]), Vector3.zero, Quaternion.identity, m_MapList);
		m_NowBGT.transform.localScale = new Vector3(1,1,1);
		m_NowBGT.OpenMap(m_MapScale);
	}
	public void ExitDailyBoss(int i_level){
		m_NowBGT.CloseMap();
		m_NowBGT = Instantiate(Resources.Load<BattleMapItem>("Map/"+m_BGList[i_level]), Vector3.zero, Quaternion.identity, m_MapList);
		m_NowBGT.transform.localScale = new Vector3(1,1,1);
		m_NowBGT.OpenMap(m_MapScale);
	}

	public void ExitLevel(){
		// Update stops scrolling, but m_totalMovement keeps its value for the next load.
		m_Active = false;
		if(m_NowBGT != null)
			Destroy(m_NowBGT.gameObject);
	}

	/// <summary>
	/// A speed of 0 means ease down over i_timer along m_LowerCurve. Any other value ramps up to it
	/// and cancels a running lowering.
	/// </summary>
	public void SetSpeed(float i_speed, float i_timer){
		if(m_AddRoutine != null){
			StopCoroutine(m_AddRoutine);
			m_AddRoutine = null;
		}
		if(i_speed == 0){
			// Adds a key at (i_timer, 0) so the curve reaches zero when the timer ends.
			m_LowerCurve.AddKey(i_timer, 0);
			m_LowerRoutine = StartCoroutine(LowerSpeed(m_speedModifier, i_timer));
		}else{
			m_AddRoutine = StartCoroutine(AddSpeed(i_speed, i_timer));
			if(m_LowerRoutine != null){
				StopCoroutine(m_LowerRoutine);
				m_LowerRoutine = null;
			}
		}
	}

	private IEnumerator AddSpeed(float i_speed, float i_timer){
		// Steps every 0.1 s, so an i_timer of 1 gives about 11 steps.
		for(float i=0;i<=i_timer;i+=0.1f) {
			// The lerp factor i grows each step, so the modifier closes in on the target; the line
			// after the loop snaps it there.
			m_speedModifier = Mathf.Lerp(m_speedModifier, i_speed, i);
			yield return new WaitForSeconds(0.1f);
		}
		m_speedModifier = i_speed;
	}

	private IEnumerator LowerSpeed(float i_speed, float i_timer){
		for(float i=0;i<=i_timer;i+=0.1f) {
			// Scales the modifier it started from by the curve value at the elapsed time.
			m_speedModifier = i_speed*m_LowerCurve.Evaluate(i);
			yield return new WaitForSeconds(0.1f);
		}
		m_speedModifier = 0;
	}
}
