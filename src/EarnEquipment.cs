/*
 * Plays the reveal of a batch of earned equipment. SetBoxEM resets the slots and the title, then
 * starts ShowEM. For each of the first i_Count slots in turn, ShowEM enlarges the item at the
 * centre, plays a pooled effect chosen by its frame sprite, and waits out that effect's lifetime.
 * It then moves the item to its grid cell and may add a level-up effect. The stop button sets
 * m_isStop, which cuts short only the current item's wait. Item info taps are ignored until
 * m_PlayState reaches theEnd.
 */
using UnityEngine;
using System.Collections;

public class EarnEquipment : MonoBehaviour {

    public EquipmentItem[] m_Item;
    public UILabel m_title;
    public EquipmentInfo m_EmInfo;
    enum AnimationState {
        isPlay,
        theEnd
    }
    /// <summary>
    /// OnClick ignores taps while this is isPlay. ShowEM sets it to theEnd only after the last item
    /// is placed.
    /// </summary>
    private AnimationState m_PlayState = AnimationState.isPlay;
    public GameObject m_StopUI;
    private bool m_isStop;
    /// <summary>
    /// The effect for the item being revealed, or null. Skip moves it when the wait is cut short.
    /// </summary>
    private GFX m_EranEffect;

    /// <summary>
    /// One slot per revealed item index, matching the twelve cells SetPosition lays out. OnDisable
    /// closes any still active.
    /// </summary>
    private GFXS[] m_EmLevelUp=new GFXS[12];

    public void SetBoxEM(int i_Count)
    {

        // Handlers are assigned with "=", so calling SetBoxEM again replaces them rather than
        // adding duplicates.
        UIEventListener.Get(m_StopUI).onClick = OnStop;
        m_StopUI.SetActive(true);
        m_EmInfo.Close();
        this.gameObject.SetActive(true);
        for (int i = 0; i < m_Item.Length; i++)
        {
            UIEventListener.Get(m_Item[i].gameObject).onClick = OnClick;
            m_Item[i].CloseUI();
        }
        m_title.text = TextLocalization.Language.text("EMtxt014").Replace("[X]", i_Count.ToString());
        m_PlayState = AnimationState.isPlay;
        m_isStop = false;
        StartCoroutine(ShowEM(i_Count));
    }

    void OnStop(GameObject go)
    {
        m_isStop = true;
    }

    void OnClick(GameObject i_Item)
    {
        // The info box appears 95 units below the tapped item, with x snapped to -150, 0 or 150 by
        // the item's side. An item at (-180, 85) gives (-150, -10, 0).
        if (m_PlayState == AnimationState.isPlay) return;
        Vector3 r;
        if (i_Item.transform.localPosition.x < 0)
        {
            r = new Vector3(-150, i_Item.transform.localPosition.y - 95, 0);
        }
        else if (i_Item.transform.localPosition.x == 0)
        {
            r = new Vector3(0, i_Item.transform.localPosition.y - 95, 0);
        }
        else
        {
            r = new Vector3(150, i_Item.transform.localPosition.y - 95, 0);
        }
        m_EmInfo.ShowInfo(r, i_Item.GetComponent<EquipmentItem>().m_Equipment.spriteName);
    }

    /// <summary>
    /// i_Max must not exceed m_Item.Length, since slots 0 to i_Max-1 are read directly.
    /// </summary>
    IEnumerator ShowEM(int i_Max)
    {
        int x = 0;
        while (x < i_Max)
        {
            m_Item[x].transform.localPosition = new Vector3(0,0,0);
            m_Item[x].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            m_Item[x].OpenUI();
            // Only the "PICCmn51" and "PICCmn52" frames get an effect. Any other frame leaves
            // m_EranEffect null, and the wait below falls back to 0.1 seconds.
            switch (m_Item[x].m_FromUI.spriteName)
            {
                case "PICCmn51":
                    m_EranEffect = ObjectPool.instance.GetObj<GFX>("EMEranS");
                    m_EranEffect.Setup(m_Item[x].transform.position);
                    break;
                case "PICCmn52":
                    m_EranEffect = ObjectPool.instance.GetObj<GFX>("EMEranA");
                    m_EranEffect.Setup(m_Item[x].transform.position);
                    break;
                default:
                    m_EranEffect = null;
                    break;
            }

            float _time = 0.1f;
            if (m_EranEffect != null)
            {                
                _time = m_EranEffect.lifeTime;
            }

            // The wait counts down by frame time. When stop is pressed, Skip places the item at
            // once and the loop exits.
            while (_time > 0)
            {
                if (m_isStop)
                {
                    Skip(x);
                    break;
                }
                _time -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            m_Item[x].transform.localPosition = SetPosition(x);
            m_Item[x].transform.localScale = new Vector3(1f, 1f, 1f);

            yield return new WaitForSeconds(0.5f);

            m_Item[x].transform.localPosition = SetPosition(x);
            m_Item[x].transform.localScale = new Vector3(1f, 1f, 1f);

            // The first character of the equipment sprite name is read as a 1-based group number,
            // so a name starting with "3" searches group 2.
            int _idx = int.Parse(m_Item[x].m_Equipment.spriteName.Substring(0, 1)) - 1;
            

            // The search stops at the first owned entry whose field 0 equals the sprite name. The
            // level-up effect opens only if that entry's field 4, parsed as an int, is above 1.
            for (int y = 0; y < EquipmentForm.GetEMQuantity(_idx); y++)
            {
                if (EquipmentForm.GetEMHave(_idx, y, 0) == m_Item[x].m_Equipment.spriteName)
                {
                    if (int.Parse(EquipmentForm.GetEMHave(_idx, y, 4)) > 1.0f)
                    {
                        m_EmLevelUp[x] = ObjectPool.instance.GetObj<GFXS>("EmLevelUP");
                        m_EmLevelUp[x].SetOpen(m_Item[x].transform.position);
                    }
                    break;
                }
            }

            x++;
        }

        // Reached only after every item is placed. From here info taps work and the stop button is
        // hidden.
        m_PlayState = AnimationState.theEnd;
        m_StopUI.SetActive(false);
    }

    //按下跳過按鈕要做的事
    void Skip(int _x)
    {
        // Clearing the flag here limits a press to the current item, so the next item waits
        // normally unless stop is pressed again.
        m_isStop = false;
        m_Item[_x].transform.localPosition = SetPosition(_x);
        m_Item[_x].transform.localScale = new Vector3(1f, 1f, 1f);

        if (m_EranEffect != null)
        {
            m_EranEffect.transform.position = new Vector3(0f, -100f, 0f);
        }
    }

    /// <summary>
    /// Level-up effects still active when the panel is disabled are closed here.
    /// </summary>
    void OnDisable()
    {
        for (int x = 0; x < m_EmLevelUp.Length; x++)
        {
            if (m_EmLevelUp[x] != null)
                if (m_EmLevelUp[x].gameObject.activeInHierarchy)
                    m_EmLevelUp[x].SetClose();
        }
    }

    /// <summary>
    /// Lays out a three-column grid at x -180, 0 and 180, with rows at y 255, 85, -85 and -255.
    /// Index 4 gives (0, 85), and any index above 10 gives (180, -255).
    /// </summary>
    Vector3 SetPosition(int i_number)
    {
        Vector3 OutPos;
        switch (i_number)
        {
            case 0:
                OutPos = new Vector3(-180, 255, 0);
                break;
            case 1:
                OutPos = new Vector3(0, 255, 0);
                break;
            case 2:
                OutPos = new Vector3(180, 255, 0);
                break;
            case 3:
                OutPos = new Vector3(-180, 85, 0);
                break;
            case 4:
                OutPos = new Vector3(0, 85, 0);
                break;
            case 5:
                OutPos = new Vector3(180, 85, 0);
                break;
            case 6:
                OutPos = new Vector3(-180, -85, 0);
                break;
            case 7:
                OutPos = new Vector3(0, -85, 0);
                break;
            case 8:
                OutPos = new Vector3(180, -85, 0);
                break;
            case 9:
                OutPos = new Vector3(-180, -255, 0);
                break;
            case 10:
                OutPos = new Vector3(0, -255, 0);
                break;
            default:
                OutPos = new Vector3(180, -255, 0);
                break;
        }
        return OutPos;
    }
}
