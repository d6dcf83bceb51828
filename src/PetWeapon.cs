/*
 * Shows a pet strengthening summary read from PetForm. On enable it fills each pet's icon and
 * strengthen count, works out the next shared target level and how many pets have reached it, then
 * shows the first pet's details. Clicking a pet icon switches the detail panel to that pet.
 * GetName supplies each icon, choosing the evolved or normal art per pet.
 */
using UnityEngine;

public class PetWeapon : MonoBehaviour {

	public UISprite[] m_PetSprite;
	public UILabel[] m_Quantity;
	public UISprite m_PetHead;
	public UILabel m_PetName;
	public UILabel m_Wcount;
	public UILabel m_Txt;
	public UILabel m_AllTxt;

	int m_UpLevel = 0;
	int m_ProgressRate = 0;


	void Start(){
		for (int i = 0; i < m_PetSprite.Length; i++) {
			UIEventListener.Get(m_PetSprite[i].gameObject).onClick = OnInfoClick;
		}
	}
	void OnEnable(){
		m_ProgressRate = 0;
		// Starting from pet 0's count lets the next loop lower the value to the smallest count
		// over all m_Quantity slots.
		m_UpLevel = PetForm.instance.GetStrengthenCount(0);
		for (int i = 0; i < m_PetSprite.Length; i++) {
			m_PetSprite[i].spriteName = GetName(i);
		}
		for (int i = 0; i < m_Quantity.Length; i++) {
			m_Quantity[i].text = PetForm.instance.GetStrengthenCount(i).ToString();
		}
		for (int i = 0; i < m_Quantity.Length; i++) {
			if (PetForm.instance.GetStrengthenCount(i)<m_UpLevel) {
				m_UpLevel = PetForm.instance.GetStrengthenCount(i);
			}
		}
		// The target is one above the lowest count. With counts 2, 3, 2 the minimum 2 becomes 3,
		// so only one pet counts toward progress.
		m_UpLevel++;
		for (int i = 0; i < m_Quantity.Length; i++) {
			if (PetForm.instance.GetStrengthenCount(i)>=m_UpLevel) {
				m_ProgressRate++;
			}
		}
		m_AllTxt.text = TextLocalization.Language.text("stp")+m_ProgressRate+"/33 , [00FFFF]"+TextLocalization.Language.text("cohtap112")+m_UpLevel+"[-][00FFFF]"+TextLocalization.Language.text("cohtap1121").Replace("[qw]",(m_UpLevel*1000)+"%")+"[-]";



		m_PetHead.spriteName = GetName(0);

		m_PetName.text = PetForm.instance.GetName(0);
		m_Wcount.text = PetForm.instance.GetStrengthenCount(0).ToString();
		// Each strengthen adds 50%, so a count of 3 shows +150% DPS.
		m_Txt.text = "+"+PetForm.instance.GetStrengthenCount(0)*50+"% DPS";
	}

	void OnInfoClick(GameObject i_go){
		// The clicked object's name must be a plain integer index, or int.Parse throws.
		int _number = int.Parse(i_go.name);
		m_PetHead.spriteName = GetName(_number);
			m_PetName.text = PetForm.instance.GetName(_number);
			m_Wcount.text = PetForm.instance.GetStrengthenCount(_number).ToString();
			m_Txt.text = "+"+PetForm.instance.GetStrengthenCount(_number)*50+"% DPS";
	}


	string GetName(int i){
		string[] _icon = new string[]{"PT0011h", "PT0041h","PT0051h", "PT0061h", "PT0071h", "PT0081h", "PT0091h", "PT0101h", "PT0161h", "PT0191h", "PT0221h", "PT0231h", "PT0241h", "PT0251h", "PT0261h", "PT0271h", "PT0341h", "PT0351h", "PT0361h", "PT0381h", "PT0391h", "PT0281h", "PT0411h", "PT0421h", "PT0431h", "PT0441h", "PT0451h", "PT0461h", "PT0471h", "PT0531h", "PT0541h", "PT0551h", "PT0592h"};
		string[] _evoIcon = new string[]{"PT0013h","PT0043h", "PT0053h", "PT0063h", "PT0073h", "PT0083h", "PT0093h", "PT0103h", "PT0163h", "PT0193h", "PT0223h", "PT0233h", "PT0243h", "PT0253h", "PT0263h", "PT0273h", "PT0343h", "PT0353h", "PT0363h", "PT0383h", "PT0393h", "PT0283h", "PT0413h", "PT0423h", "PT0433h", "PT0443h", "PT0453h", "PT0463h", "PT0473h", "PT0533h", "PT0543h", "PT0553h", "PT0593h"};
		// Both tables hold 33 entries, so i must be below 33.
		if (PetForm.instance.GetEvolution(i) == 0) {
			return _icon[i];
		}else{
			return _evoIcon[i];
		}
	}
}
