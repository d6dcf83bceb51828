/*
 * Builds a title carousel once at Start. It has six items, all set up with the same "TLECMN00"
 * key, cloned from the first item and placed 270 units apart. The arrows and item clicks never
 * change the selection directly. They ask the centring component to centre an item, and
 * OnItemCenter then moves the selection to that item's index. Apply only logs the selected key.
 */
using UnityEngine;
using System.Collections;

public class P5UI_125_TitleTab : MonoBehaviour {
    public GameObject m_RightButton;
    public GameObject m_LeftButton;
    public GameObject m_ApplyButton;

    public UIScrollView m_ScrollView;
    public UICenterOnChild m_ScrollCenter;
    public TitleItem[] m_ItemList;

    public int m_NowSelectIndex = 0;
    public int m_NowCenterIndex = 0;

    void Start() {
        Init();
    }

    public void Init() {
        m_ScrollCenter.onCenter = OnItemCenter;

        UIEventListener.Get(m_LeftButton).onClick = OnLeftArrowClick;
        UIEventListener.Get(m_RightButton).onClick = OnRightArrowClick;
        UIEventListener.Get(m_ApplyButton).onClick = OnApplyClick;

        TitleItem tempItem = m_ItemList[0];

        // The item count is fixed at six, so slots 1 to 5 are always fresh clones.
        int itemCount = 6;

        m_ItemList = new TitleItem[itemCount];
        m_ItemList[0] = tempItem;
        m_ItemList[0].Setup("TLECMN00",false);
        for (int i = 1; i < itemCount; i++) {
            GameObject tempObj = Instantiate(tempItem.gameObject);
            tempObj.transform.parent = m_ScrollView.transform;
            tempObj.transform.localScale = Vector3.one;
            tempObj.transform.localPosition = new Vector3(270 * i, 0, 0) + m_ItemList[0].transform.localPosition;
            m_ItemList[i] = tempObj.GetComponent<TitleItem>();
			m_ItemList[i].Setup("TLECMN00",false);
        }

        for (int i = 0; i < m_ItemList.Length; i++) {
            m_ItemList[i].Init();
            // Clicking an item centres it, and the selection then follows through OnItemCenter.
            UIEventListener.Get(m_ItemList[i].gameObject).onClick = OnItemClick;
        }

        // The first centring runs through a coroutine after a 0.3-second wait.
        StartCoroutine(SetItemCetner(0.3f, m_ItemList[m_NowSelectIndex].transform));
    }

    void OnItemCenter(GameObject i_Go) {
        m_NowCenterIndex = System.Array.IndexOf<TitleItem>(m_ItemList, i_Go.GetComponent<TitleItem>());
        m_ItemList[m_NowSelectIndex].SetSelect(false);
        m_NowSelectIndex = m_NowCenterIndex;
        m_ItemList[m_NowSelectIndex].SetSelect(true);
    }

    void OnLeftArrowClick(GameObject i_Go) {
        // The left arrow centres the item one index above the current centre, and the right arrow
        // centres the one below. Both checks keep the target index inside the list.
        if (m_NowCenterIndex < m_ItemList.Length - 1) {
            m_ScrollCenter.CenterOn(m_ItemList[m_NowCenterIndex + 1].transform);
        }
    }

    void OnRightArrowClick(GameObject i_Go) {
        if (m_NowCenterIndex > 0) {
            m_ScrollCenter.CenterOn(m_ItemList[m_NowCenterIndex - 1].transform);
        }
    }

    void OnItemClick(GameObject i_Go) {
        m_ScrollCenter.CenterOn(i_Go.transform);
    }

    void OnApplyClick(GameObject i_Go) {
        Debug.Log("Now TitleItem Key = " + m_ItemList[m_NowSelectIndex].GetKeyText());
    }

    /// <summary>
    /// Waits i_Time seconds, then centres on the given transform.
    /// </summary>
    IEnumerator SetItemCetner(float i_Time, Transform i_Tran) {
        yield return new WaitForSeconds(i_Time);
        m_ScrollCenter.CenterOn(i_Tran);
    }
}
