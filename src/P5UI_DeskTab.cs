/*
 * Shows a horizontal carousel of desk wallpapers, the built-in one first and then each mall
 * wallpaper the server item list says the player owns. On each enable the first item serves as
 * template: existing items are reused, extra ones are cloned and laid out 270 units apart. After
 * 0.3 seconds the carousel centers on the selected index. Arrow and item clicks go through
 * UICenterOnChild, whose onCenter callback updates the selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 

public class P5UI_DeskTab : MonoBehaviour {
  public GameObject m_RightButton;
  public GameObject m_LeftButton;
  public GameObject m_ApplyButton;
  public UIScrollView m_ScrollView;
  public UICenterOnChild m_ScrollCenter;
  public DeskItem[] m_ItemList;

  public int m_NowSelectIndex; 
  public int m_NowCenterIndex;
  private bool inited = false;
  
	/// <summary>
	/// Called once from OnEnable; assigning handlers instead of adding them keeps one of each.
	/// </summary>
	void Init() {
    inited = true;
    m_ScrollCenter.onCenter = OnItemCenter;
    UIEventListener.Get(m_LeftButton).onClick = OnLeftArrowClick;
    UIEventListener.Get(m_RightButton).onClick = OnRightArrowClick;
    UIEventListener.Get(m_ApplyButton).onClick = OnApplyClick;
  }

  void OnEnable() {

    if (!inited) {
      Init();
    }

    // 刷新架子
    DeskItem tmpItem = m_ItemList[0];
    List<string> list = new List<string>();
    list.Add("PICITD01"); //原桌面(系統內建)

    for (int i = 0;i < P5UI_210_Mall.wallpaper.Count;i++) {
      // An entry counts as owned only if it exists and its count is above zero.
      if (ZallaDexLogin.GameServer.ItemList[P5UI_210_Mall.wallpaper[i]]
          != null && ZallaDexLogin.GameServer.ItemList[P5UI_210_Mall.wallpaper[i]].AsInt > 0) {
        list.Add(P5UI_210_Mall.wallpaper[i]);
      } 
    }

    int l_Max = list.Count;
    DeskItem[] l_List = new DeskItem[l_Max];

    l_List[0] = tmpItem;
    l_List[0].Setup("PICITD01", false); //原桌面(系統內建)

    for (var i = 1; i < l_Max; i++) {
      GameObject itemObject;
      if (m_ItemList.Length > i) {
        itemObject = m_ItemList[i].gameObject;
      } else {
        itemObject = GameObject.Instantiate(tmpItem.gameObject);
      }
      itemObject.transform.parent = m_ScrollView.transform;
      itemObject.transform.localScale = new Vector3(1, 1, 1);
      // Item i sits 270*i units to the right of item 0, so item 2 is at +540.
      itemObject.transform.localPosition = new Vector3(270 * i, 0, 0) + m_ItemList[0].transform.localPosition;
      l_List[i] = itemObject.GetComponent<DeskItem>();
      l_List[i].Setup(list[i], false);
    }

    m_ItemList = l_List;
    for (var i = 0; i < m_ItemList.Length; i++) {
      m_ItemList[i].Init();
      UIEventListener.Get(m_ItemList[i].gameObject).onClick = OnItemClick;
    }

    StartCoroutine(SetItemCetner(0.3f, m_ItemList[m_NowSelectIndex].transform));
    
  
  }

  // 項目正確的置中
  private void OnItemCenter(GameObject i_Go) {
    // Moves the highlight from the previous selection to the item now centered.
    m_NowCenterIndex = System.Array.IndexOf(m_ItemList, i_Go.GetComponent<DeskItem>());
    m_ItemList[m_NowSelectIndex].SetSelect(false);
    m_NowSelectIndex = m_NowCenterIndex;
    m_ItemList[m_NowSelectIndex].SetSelect(true);
  }

  // 往左移動箭頭
  private void OnLeftArrowClick(GameObject i_Go) {
    // The left arrow steps to the next higher index and the right arrow to the lower one; both
    // stop at the ends.
    if (m_NowCenterIndex < m_ItemList.Length - 1) {
      m_ScrollCenter.CenterOn(m_ItemList[m_NowCenterIndex + 1].transform);
    }
    
  }

  // 往右移動箭頭
  private void OnRightArrowClick(GameObject i_Go) {
    if (m_NowCenterIndex > 0) {
      m_ScrollCenter.CenterOn(m_ItemList[m_NowCenterIndex - 1].transform);
    }
  }

  // 點擊 Item 跳轉頻道
  private void OnItemClick(GameObject i_Go) {
    m_ScrollCenter.CenterOn(i_Go.transform);
  }

  // 捲到時套用
  private void OnApplyClick(GameObject i_Go) {
    // Applying only saves through PXSave.save(false).
    PXSave.save(false);
  }

  IEnumerator SetItemCetner(float i_Time, Transform i_Tran) {
    yield return new WaitForSeconds(i_Time);
    m_ScrollCenter.CenterOn(i_Tran);
  }

}
