/*
 * Shows a carousel of avatar images, the default one first and then each mall face image the
 * player owns, and applies the centered one as the player's picture. List building, layout and
 * centering work as in the desk carousel. Item 0 is the template, the others are reused or cloned
 * at 270-unit steps, and UICenterOnChild's onCenter callback keeps m_NowSelectIndex. Apply maps
 * the selected sprite name to a picture ID, stores it in PlayerPrefs through showFaceImage and
 * closes the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 

public class P5UI_FaceImageItem : MonoBehaviour {
  /// <summary>
  /// Assigned in Awake for static access.
  /// </summary>
  public static P5UI_FaceImageItem instance;
  public GameObject m_RightButton;
  public GameObject m_LeftButton;
  public GameObject m_ApplyButton;
  public UIScrollView m_ScrollView;
  public UICenterOnChild m_ScrollCenter;
  public FaceImageItem[] m_ItemList;
  public MjNameTag myMjNameTag00;
  public int m_NowSelectIndex; 
  public int m_NowCenterIndex;
  private bool inited = false;
	public GameObject facepanel;
  void Awake(){
    instance = this;
  }

  void OnEnable() {
    if (!inited) {
      Init();
    }

    // 刷新架子
    FaceImageItem tmpItem = m_ItemList[0];

    List<string> list = new List<string>();
    list.Add("FaceImage01");

    for (int i = 0;i < P5UI_210_Mall.faceimage.Count;i++) {
      // An entry counts as owned only if it exists and its count is above zero.
      if (ZallaDexLogin.GameServer.ItemList[P5UI_210_Mall.faceimage[i]]
          != null && ZallaDexLogin.GameServer.ItemList[P5UI_210_Mall.faceimage[i]].AsInt > 0) {
        list.Add(P5UI_210_Mall.faceimage[i]);
      } 
    }

    int l_Max = list.Count;
    FaceImageItem[] l_List = new FaceImageItem[l_Max];

    l_List[0] = tmpItem;
    // The first argument is the same for every item; the second is the sprite key, FaceImage01 for
    // the default.
    l_List[0].Setup("PICITC00","FaceImage01", false);
    for (var i = 1; i < l_Max; i++) {
      GameObject itemObject;
      if (m_ItemList.Length > i) {
        itemObject = m_ItemList[i].gameObject;
      } else {
        itemObject = GameObject.Instantiate(tmpItem.gameObject);
      }
      itemObject.transform.parent = m_ScrollView.transform;
      itemObject.transform.localScale = Vector3.one;
      // For example, item 3 sits 810 units to the right of item 0.
      itemObject.transform.localPosition = new Vector3(270 * i, 0, 0) + m_ItemList[0].transform.localPosition;
      l_List[i] = itemObject.GetComponent<FaceImageItem>();
      l_List[i].Setup("PICITC00",list[i], false);
    }

    m_ItemList = l_List;
    for (var i = 0; i < m_ItemList.Length; i++) {
      m_ItemList[i].Init();
      // Assigned rather than added, so re-enabling does not stack handlers.
      UIEventListener.Get(m_ItemList[i].gameObject).onClick = OnItemClick;
    }

    // m_NowSelectIndex is kept across enables, so the carousel returns to the last selection.
    StartCoroutine(SetItemCetner(0.3f, m_ItemList[m_NowSelectIndex].transform));
  }

  public void Init() {
    inited = true;
    m_ScrollCenter.onCenter = OnItemCenter;
    UIEventListener.Get(m_LeftButton).onClick = OnLeftArrowClick;
    UIEventListener.Get(m_RightButton).onClick = OnRightArrowClick;
    UIEventListener.Get(m_ApplyButton).onClick = OnApplyClick;
  }

  // 項目正確的置中
  private void OnItemCenter(GameObject i_Go) {
    m_NowCenterIndex = System.Array.IndexOf(m_ItemList, i_Go.GetComponent<FaceImageItem>());
    m_ItemList[m_NowSelectIndex].SetSelect(false);
    m_NowSelectIndex = m_NowCenterIndex;
    m_ItemList[m_NowSelectIndex].SetSelect(true);
  }

  // 往左移動箭頭
  private void OnLeftArrowClick(GameObject i_Go) {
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
		// Sprite names FaceImage01 to FaceImage06 map to picture IDs 0 to 5. The matching branch
		// stores the ID, plays the click sound, closes the panel and returns, so PXSave.save runs
		// only when no listed name is selected.
		for (int i = 0; i < m_ItemList.Length; i++) {
			if(m_NowSelectIndex == i && m_ItemList[i].m_FaceImageItemIcon.spriteName =="FaceImage01"){
				MjGameControl.instance.pictureID = 0;
				showFaceImage();
				
				// face click sound.
				DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
				facepanel.SetActive(false);

				return;
			}else if(m_NowSelectIndex == i && m_ItemList[i].m_FaceImageItemIcon.spriteName =="FaceImage02"){
				MjGameControl.instance.pictureID = 1;
				showFaceImage();
				// face click sound.
				DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
				facepanel.SetActive(false);

				return;
			}else if(m_NowSelectIndex == i && m_ItemList[i].m_FaceImageItemIcon.spriteName =="FaceImage03"){
				MjGameControl.instance.pictureID = 2;

				showFaceImage();
				// face click sound.
				DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
				facepanel.SetActive(false);

				return;
			}else if(m_NowSelectIndex == i && m_ItemList[i].m_FaceImageItemIcon.spriteName =="FaceImage04"){
				MjGameControl.instance.pictureID = 3;
				showFaceImage();
				// face click sound.
				DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
				facepanel.SetActive(false);

				return;
			}else if(m_NowSelectIndex == i && m_ItemList[i].m_FaceImageItemIcon.spriteName =="FaceImage05" ){
				MjGameControl.instance.pictureID = 4;
				// Only this image also clears the face button's openandclose flag.
				FaceButton.instance.openandclose = false;
				showFaceImage();
				// face click sound.
				DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
				facepanel.SetActive(false);

				return;
			}else if(m_NowSelectIndex == i && m_ItemList[i].m_FaceImageItemIcon.spriteName =="FaceImage06"){
				MjGameControl.instance.pictureID = 5;
				showFaceImage();
				// face click sound.
				DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
				facepanel.SetActive(false);

				return;
			}
		}
    PXSave.save(false);
  }
	public void showFaceImage(){
		// The faceimage key is read back by P5UI_301_InTime.cheatMode3 to set the picture for its
		// match.
		PlayerPrefs.SetInt ("faceimage", MjGameControl.instance.pictureID);
		FaceButton.instance.facelabel.text = "顯示FB頭像";
		// Every call also sets the face button's label and shows the face object.
		MjGameControl.instance.faceObj.SetActive(true);
	}

  IEnumerator SetItemCetner(float i_Time, Transform i_Tran) {
    yield return new WaitForSeconds(i_Time);
    m_ScrollCenter.CenterOn(i_Tran);
  }

}
