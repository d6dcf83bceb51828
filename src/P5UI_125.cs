/*
 * Each time the panel is enabled, it builds a horizontal scrolling list of title choices. The
 * first entry is always "TLE00000", followed by each key of MjConfig.Instance.titleBack whose
 * entry in the server item list is non-null. The arrow buttons move the selection one step and
 * centre the chosen item. OnItemCenter moves the selection to whatever item the centring component
 * settled on. Apply sends the player name and the chosen key, joined by "|", through changeNick.
 * On success it stores the title and updates the HUD and profile sprites through ChangeTitle.
 */
using UnityEngine;
using System.Collections.Generic;

public class P5UI_125 : MonoBehaviour {
    public GameObject m_RightButton;
    public GameObject m_LeftButton;
    public GameObject m_ApplyButton;

    public UIScrollView m_ScrollView;
    public UICenterOnChild m_ScrollCenter;
    public TitleItem[] m_ItemList;

    public UISprite[] hudTitle = new UISprite[2];
    public UISprite[] profileTitle = new UISprite[2];

    public int m_NowSelectIndex = 0;
    public int m_NowCenterIndex = 0;
    /// <summary>
    /// Makes sure the button and centring callbacks are wired only once, even though OnEnable runs
    /// on every activation.
    /// </summary>
    bool inited = false;

    public GameObject taitlePanel;

    string newTitle;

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
        // The first existing item is kept in slot 0 and used as the template for clones. It has to
        // be read before m_ItemList is replaced below.
        TitleItem tempItem = m_ItemList[0];

        List<string> titleList = new List<string>();
        titleList.Add("TLE00000");
        foreach (string key in MjConfig.Instance.titleBack.Keys) {
            if (ZallaDexLogin.GameServer.ItemList[key] != null) {
                titleList.Add(key);
            }
        }

        int titleCount = titleList.Count;

        TitleItem[] tempList = new TitleItem[titleCount];
        tempList[0] = tempItem;
        tempList[0].Setup("TLE00000", false);
        for (int i = 1; i < titleCount; i++) {
            // Items left over from an earlier build are reused, and only the missing slots are
            // cloned. For example, with 3 existing items and 5 titles, slots 1 and 2 are reused
            // and slots 3 and 4 are cloned.
            GameObject tempObj = m_ItemList.Length > i ? m_ItemList[i].gameObject : Instantiate(tempItem.gameObject);
            tempObj.transform.parent = m_ScrollView.transform;
            tempObj.transform.localScale = Vector3.one;
            // Items sit 270 units apart on x, measured from slot 0, so slot 2 is 540 units to its
            // right.
            tempObj.transform.localPosition = new Vector3(270 * i, 0, 0) + m_ItemList[0].transform.localPosition;
            tempList[i] = tempObj.GetComponent<TitleItem>();
            tempList[i].Setup(titleList[i], false);
        }
        // Objects left over from an earlier, longer list are destroyed, so only titleCount items
        // remain.
        for (int i = titleCount; i < m_ItemList.Length; i++) {
            Destroy(m_ItemList[i].gameObject);
        }
        m_ItemList = tempList;

        for (int i = 0; i < m_ItemList.Length; i++) {
            m_ItemList[i].Init();
        }
        // The selection goes back to the first entry every time the panel is enabled.
        m_NowSelectIndex = 0;
        m_ItemList[m_NowSelectIndex].SetSelect(true);
        SetItemCetner(m_ItemList[m_NowSelectIndex].gameObject);
    }

    void OnLeftArrowClick(GameObject i_Go) {
        if (m_NowSelectIndex > 0) {
            m_ItemList[m_NowSelectIndex].SetSelect(false);
            m_NowSelectIndex--;
            m_ItemList[m_NowSelectIndex].SetSelect(true);
            SetItemCetner(m_ItemList[m_NowSelectIndex].gameObject);
        }
    }

    void OnRightArrowClick(GameObject i_Go) {
        if (m_NowSelectIndex < m_ItemList.Length - 1) {
            m_ItemList[m_NowSelectIndex].SetSelect(false);
            m_NowSelectIndex++;
            m_ItemList[m_NowSelectIndex].SetSelect(true);
            SetItemCetner(m_ItemList[m_NowSelectIndex].gameObject);
        }
    }

    void OnApplyClick(GameObject i_Go) {
        // The key is kept in a field because OnNickChange reads it when the server replies.
        newTitle = m_ItemList[m_NowSelectIndex].GetKeyText();
		Loading.WaitShow ();
		ZallaDexLogin.GameServer.changeNick (PXSave.instance.playerName+"|"+newTitle, OnNickChange);
		// The panel is hidden straight away, without waiting for the reply.
		taitlePanel.SetActive (false);
    }

    void OnNickChange(string error,string message)
	{
		Loading.Hide ();
		// A null error means success. Only then are the saved title and the sprites changed.
		if (error == null) {
			PXSave.instance.playerTitle = newTitle;
			ChangeTitle (newTitle);
		} else {
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
		}
    }

    /// <summary>
    /// In each sprite pair, index 0 gets the background sprite looked up in titleBack for the key,
    /// and index 1 uses the key itself as its sprite name.
    /// </summary>
    public void ChangeTitle(string title){
        hudTitle[0].spriteName = MjConfig.Instance.titleBack[title];
        hudTitle[1].spriteName = title;
        profileTitle[0].spriteName = MjConfig.Instance.titleBack[title];
        profileTitle[1].spriteName = title;
    }

    /// <summary>
    /// Prefers a UICenterOnChild found among the parents, and centres only if that component is
    /// enabled. Otherwise, if the parent panel clips, it springs the panel so the item lands at the
    /// panel's origin.
    /// </summary>
    void SetItemCetner(GameObject i_Go) {
        Transform t = i_Go.transform;
        UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(i_Go);
        UIPanel mPanel = NGUITools.FindInParents<UIPanel>(i_Go);
        if (center != null) {
            if (center.enabled) center.CenterOn(t);
        } else if (mPanel != null && mPanel.clipping != UIDrawCall.Clipping.None) {
            UIScrollView scrollView = mPanel.GetComponent<UIScrollView>();
            // Negating the item's position in panel space gives the panel offset that brings the
            // item to the centre.
            Vector3 vector = -mPanel.cachedTransform.InverseTransformPoint(t.position);

            // On an axis the scroll view cannot move along, the panel's current coordinate is
            // kept.
            if (!scrollView.canMoveHorizontally)
                vector.x = mPanel.cachedTransform.localPosition.x;

            if (!scrollView.canMoveVertically)
                vector.y = mPanel.cachedTransform.localPosition.y;

            // Spring the panel to this calculated position
            SpringPanel.Begin(mPanel.cachedGameObject, vector, 6f);
        }
    }

    /// <summary>
    /// Runs when the centring component finishes. It looks up the index of the centred item and
    /// moves the selection highlight from the old index to it.
    /// </summary>
    void OnItemCenter(GameObject i_Go) {
        m_NowCenterIndex = System.Array.IndexOf<TitleItem>(m_ItemList, i_Go.GetComponent<TitleItem>());
        m_ItemList[m_NowSelectIndex].SetSelect(false);
        m_NowSelectIndex = m_NowCenterIndex;
        m_ItemList[m_NowSelectIndex].SetSelect(true);
    }
}
