/*
 * Drives a three-button picker for one special attack, Touch or Slide, chosen by m_ItemType.
 * OnEnable closes the dropdown and reads the unlock flags in PXSave.instance.NewAttack: indices 0
 * to 2 for touch, 3 to 5 for slide. From them it sets the lock overlays, highlights the level
 * stored in HeroForm and fills the labels from localization keys. A click on a locked button shows
 * a notice; otherwise it writes level 1 to 3 into HeroForm and saves. Either way the list toggles
 * through ListOpenUI, which animates its Y scale and uses m_MoveState to ignore clicks
 * mid-animation.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class NewAttackItem : MonoBehaviour {
	/// <summary>
	/// State of the list animation. Move means a ListOpenUI run is still in progress.
	/// </summary>
	private enum UIMove
	{
		Open,
		Move,
		Close,
	}
	public enum ItemType
	{
		Slide,
		Touch,
	}
	public ItemType m_ItemType;
	public UILabel m_ItemName;
	public UILabel m_ItemMsg;
	public GameObject m_ItemListBtn;
	public GameObject m_ItemListBtnNot;
	public GameObject m_ItemList;
	public GameObject[] m_ItemBtns;
	public GameObject[] m_ItemBtnLock;
	/// <summary>
	/// Sprite names for an unselected and a selected button.
	/// </summary>
	private string Off = "BTNCmn02B";
	private string On = "BTNCmn02D";

	private UIMove m_MoveState = UIMove.Close;
	/// <summary>
	/// The handlers index buttons 0 to 2, so at least three buttons and three lock objects must be
	/// assigned.
	/// </summary>
	void Start () {
		UIEventListener.Get(m_ItemBtns[0]).onClick = Btn1;
		UIEventListener.Get(m_ItemBtns[1]).onClick = Btn2;
		UIEventListener.Get(m_ItemBtns[2]).onClick = Btn3;
		UIEventListener.Get(m_ItemListBtn).onClick = OpenList;
	}

	/// <summary>
	/// Runs every time the panel is enabled, so the locks and highlight always follow the current
	/// save flags.
	/// </summary>
	void OnEnable(){
		for (int i = 0; i < m_ItemBtns.Length; i++) {
			// Clears every highlight first; each branch below then turns on at most one.
			m_ItemBtns[i].GetComponent<UISprite>().spriteName = Off;
		}
		m_MoveState = UIMove.Close;
		// Collapsed and inactive, so the next ListOpenUI call takes the opening path.
		m_ItemList.transform.localScale = new Vector3(1, 0, 1);
		m_ItemList.SetActive(false);

		if(m_ItemType == ItemType.Touch){
			// First flag false means the attack is not unlocked: the level is forced to 0 and
			// every button is locked.
			if(PXSave.instance.NewAttack[0] == false){
				m_ItemMsg.text = TextLocalization.Language.text("TouchNot1Txt");
				m_ItemName.text = TextLocalization.Language.text("TouchNot");

				HeroForm.instance.m_TouchAttackState = 0;
				for (int i = 0; i < m_ItemBtns.Length; i++) {
					m_ItemBtnLock[i].SetActive(true);
				}
			}else if(PXSave.instance.NewAttack[1] == false){
				HeroForm.instance.m_TouchAttackState = 1;
				m_ItemBtns[0].GetComponent<UISprite>().spriteName = On;
				m_ItemMsg.text = TextLocalization.Language.text("TouchTxt1");
				m_ItemName.text = TextLocalization.Language.text("Touch1");
				
				m_ItemBtnLock[0].SetActive(false);
				for (int i = 1; i < m_ItemBtns.Length; i++) {
					m_ItemBtnLock[i].SetActive(true);
				}
			}else if(PXSave.instance.NewAttack[2] == false){
				// Keeps a stored positive level, using button state-1 and keys built by appending
				// it, so level 2 gives "TouchTxt2" and "Touch2". A level of 0 falls back to 1.
				if(HeroForm.instance.m_TouchAttackState > 0){
					m_ItemBtns[HeroForm.instance.m_TouchAttackState-1].GetComponent<UISprite>().spriteName = On;
					m_ItemMsg.text = TextLocalization.Language.text("TouchTxt"+HeroForm.instance.m_TouchAttackState);
					m_ItemName.text = TextLocalization.Language.text("Touch"+HeroForm.instance.m_TouchAttackState);
				}else{
					HeroForm.instance.m_TouchAttackState = 1;
					m_ItemBtns[0].GetComponent<UISprite>().spriteName = On;
					m_ItemMsg.text = TextLocalization.Language.text("TouchTxt1");
					m_ItemName.text = TextLocalization.Language.text("Touch1");
				}

				m_ItemBtnLock[0].SetActive(false);
				m_ItemBtnLock[1].SetActive(false);
				m_ItemBtnLock[2].SetActive(true);
			}else{
				if(HeroForm.instance.m_TouchAttackState > 0){
					m_ItemBtns[HeroForm.instance.m_TouchAttackState-1].GetComponent<UISprite>().spriteName = On;
					m_ItemMsg.text = TextLocalization.Language.text("TouchTxt"+HeroForm.instance.m_TouchAttackState);
					m_ItemName.text = TextLocalization.Language.text("Touch"+HeroForm.instance.m_TouchAttackState);
				}else{
					HeroForm.instance.m_TouchAttackState = 1;
					m_ItemBtns[0].GetComponent<UISprite>().spriteName = On;
					m_ItemMsg.text = TextLocalization.Language.text("TouchTxt1");
					m_ItemName.text = TextLocalization.Language.text("Touch1");
				}

				m_ItemBtnLock[0].SetActive(false);
				m_ItemBtnLock[1].SetActive(false);
				m_ItemBtnLock[2].SetActive(false);
			}

		}else{
			// The slide branch mirrors the touch branch, using flags 3 to 5 and
			// m_SlideAttackState.
			if(PXSave.instance.NewAttack[3] == false){
				m_ItemMsg.text = TextLocalization.Language.text("SlideNot1Txt");
				m_ItemName.text = TextLocalization.Language.text("SlideNot");

				HeroForm.instance.m_SlideAttackState = 0;
				for (int i = 0; i < m_ItemBtns.Length; i++) {
					m_ItemBtnLock[i].SetActive(true);
				}
				
			}else if(PXSave.instance.NewAttack[4] == false){
				HeroForm.instance.m_SlideAttackState = 1;
				m_ItemBtns[0].GetComponent<UISprite>().spriteName = On;
				m_ItemMsg.text = TextLocalization.Language.text("SlideTxt1");
				m_ItemName.text = TextLocalization.Language.text("Slide1");
				
				m_ItemBtnLock[0].SetActive(false);
				for (int i = 1; i < m_ItemBtns.Length; i++) {
					m_ItemBtnLock[i].SetActive(true);
				}
				
			}else if(PXSave.instance.NewAttack[5] == false){
				if(HeroForm.instance.m_SlideAttackState > 0){
					m_ItemBtns[HeroForm.instance.m_SlideAttackState-1].GetComponent<UISprite>().spriteName = On;
					m_ItemMsg.text = TextLocalization.Language.text("SlideTxt"+HeroForm.instance.m_SlideAttackState);
					m_ItemName.text = TextLocalization.Language.text("Slide"+HeroForm.instance.m_SlideAttackState);
				}else{
					HeroForm.instance.m_SlideAttackState = 1;
					m_ItemBtns[0].GetComponent<UISprite>().spriteName = On;
					m_ItemMsg.text = TextLocalization.Language.text("SlideTxt1");
					m_ItemName.text = TextLocalization.Language.text("Slide1");
				}
				
				m_ItemBtnLock[0].SetActive(false);
				m_ItemBtnLock[1].SetActive(false);
				m_ItemBtnLock[2].SetActive(true);
			}else{
				if(HeroForm.instance.m_SlideAttackState > 0){
					m_ItemBtns[HeroForm.instance.m_SlideAttackState-1].GetComponent<UISprite>().spriteName = On;
					m_ItemMsg.text = TextLocalization.Language.text("SlideTxt"+HeroForm.instance.m_SlideAttackState);
					m_ItemName.text = TextLocalization.Language.text("Slide"+HeroForm.instance.m_SlideAttackState);
				}else{
					HeroForm.instance.m_SlideAttackState = 1;
					m_ItemBtns[0].GetComponent<UISprite>().spriteName = On;
					m_ItemMsg.text = TextLocalization.Language.text("SlideTxt1");
					m_ItemName.text = TextLocalization.Language.text("Slide1");
				}
				
				m_ItemBtnLock[0].SetActive(false);
				m_ItemBtnLock[1].SetActive(false);
				m_ItemBtnLock[2].SetActive(false);
			}
			
		}
	}

	/// <summary>
	/// ListOpenUI toggles, so whether this opens or closes depends only on m_MoveState.
	/// </summary>
	void OpenList(GameObject go){
		StartCoroutine(ListOpenUI());
	}
	/// <summary>
	/// Also just toggles through ListOpenUI.
	/// </summary>
	void CloseList(GameObject go){
		StartCoroutine(ListOpenUI());
	}
	void Btn1(GameObject go){
		// Drops clicks while the list is animating, so a second coroutine cannot start mid-run.
		if(m_MoveState == UIMove.Move)
			return;
		MasterAudio.PlaySoundAndForget("Click");
		// Locking is read from the overlay's visibility, which OnEnable set from the save flags.
		// activeInHierarchy also needs the parents to be active.
		if(m_ItemBtnLock[0].activeInHierarchy){
			if(m_ItemType == ItemType.Touch){
				TextEffect.Notice(TextLocalization.Language.text("TouchNot1Txt"));
			}else{
				TextEffect.Notice(TextLocalization.Language.text("SlideNot1Txt"));
			}
			// A locked click still toggles the list, so an open list closes, and it returns before
			// anything is saved.
			StartCoroutine(ListOpenUI());
			return;
		}else{
			if(m_ItemType == ItemType.Touch){
				HeroForm.instance.m_TouchAttackState = 1;
				m_ItemMsg.text = TextLocalization.Language.text("TouchTxt1");
				m_ItemName.text = TextLocalization.Language.text("Touch1");
			}else{
				HeroForm.instance.m_SlideAttackState = 1;
				m_ItemMsg.text = TextLocalization.Language.text("SlideTxt1");
				m_ItemName.text = TextLocalization.Language.text("Slide1");
			}
		}

		// Exactly one button is shown selected after a valid choice.
		m_ItemBtns[0].GetComponent<UISprite>().spriteName = On;
		m_ItemBtns[1].GetComponent<UISprite>().spriteName = Off;
		m_ItemBtns[2].GetComponent<UISprite>().spriteName = Off;
		
		StartCoroutine(ListOpenUI());

		// Saves only after a valid selection; locked clicks never reach this line.
		PXSave.save(false);
	}
	void Btn2(GameObject go){
		if(m_MoveState == UIMove.Move)
			return;
		MasterAudio.PlaySoundAndForget("Click");
		if(m_ItemBtnLock[1].activeInHierarchy){
			if(m_ItemType == ItemType.Touch){
				TextEffect.Notice(TextLocalization.Language.text("TouchNot2Txt"));
			}else{
				TextEffect.Notice(TextLocalization.Language.text("SlideNot2Txt"));
			}
			StartCoroutine(ListOpenUI());
			return;
		}else{
			if(m_ItemType == ItemType.Touch){
				HeroForm.instance.m_TouchAttackState = 2;
				m_ItemMsg.text = TextLocalization.Language.text("TouchTxt2");
				m_ItemName.text = TextLocalization.Language.text("Touch2");
			}else{
				HeroForm.instance.m_SlideAttackState = 2;
				m_ItemMsg.text = TextLocalization.Language.text("SlideTxt2");
				m_ItemName.text = TextLocalization.Language.text("Slide2");
			}
		}
		m_ItemBtns[0].GetComponent<UISprite>().spriteName = Off;
		m_ItemBtns[1].GetComponent<UISprite>().spriteName = On;
		m_ItemBtns[2].GetComponent<UISprite>().spriteName = Off;
		
		StartCoroutine(ListOpenUI());

		PXSave.save(false);
	}
	void Btn3(GameObject go){
		if(m_MoveState == UIMove.Move)
			return;
		MasterAudio.PlaySoundAndForget("Click");
		if(m_ItemBtnLock[2].activeInHierarchy){
			if(m_ItemType == ItemType.Touch){
				TextEffect.Notice(TextLocalization.Language.text("TouchNot3Txt"));
			}else{
				TextEffect.Notice(TextLocalization.Language.text("SlideNot3Txt"));
			}
			StartCoroutine(ListOpenUI());
			return;
		}else{
			if(m_ItemType == ItemType.Touch){
				HeroForm.instance.m_TouchAttackState = 3;
				m_ItemMsg.text = TextLocalization.Language.text("TouchTxt3");
				m_ItemName.text = TextLocalization.Language.text("Touch3");
			}else{
				HeroForm.instance.m_SlideAttackState = 3;
				m_ItemMsg.text = TextLocalization.Language.text("SlideTxt3");
				m_ItemName.text = TextLocalization.Language.text("Slide3");
			}
		}
		m_ItemBtns[0].GetComponent<UISprite>().spriteName = Off;
		m_ItemBtns[1].GetComponent<UISprite>().spriteName = Off;
		m_ItemBtns[2].GetComponent<UISprite>().spriteName = On;
		
		StartCoroutine(ListOpenUI());

		PXSave.save(false);
	}

	/// <summary>
	/// Opens from Close or closes from Open. A call made while in Move does nothing.
	/// </summary>
	private IEnumerator ListOpenUI() {
		if(m_MoveState == UIMove.Close){
			m_MoveState = UIMove.Move;
			m_ItemList.SetActive(true);
			float counter = 0.0f;
			// After WaitForFixedUpdate, deltaTime is the fixed step. With 0.02 each step adds
			// 0.18, so the open takes about six steps.
			while (counter <= 1.0f) {
				float _scaleY = Mathf.Min(1.0f, counter);
				m_ItemList.transform.localScale = new Vector3(1, _scaleY, 1);
				yield return new WaitForFixedUpdate();
				counter += Time.deltaTime * 9f;
			}
			// Snaps to full height, because the last value inside the loop can be below 1.
			m_ItemList.transform.localScale = new Vector3(1, 1, 1);
			m_MoveState = UIMove.Open;
		}else if(m_MoveState == UIMove.Open){
			m_MoveState = UIMove.Move;
			float counter = 1.0f;
			while (counter >= 0.0f) {
				float _scaleY = Mathf.Max(0f, counter);
				m_ItemList.transform.localScale = new Vector3(1, _scaleY, 1);
				yield return new WaitForFixedUpdate();
				counter -= Time.deltaTime * 9f;
			}
			m_ItemList.transform.localScale = new Vector3(1, 0, 1);
			// Hidden only once fully collapsed, so it stays visible through the closing animation.
			m_ItemList.SetActive(false);
			m_MoveState = UIMove.Close;
		}
	}
}
