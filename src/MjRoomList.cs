/*
 * Requests the room list from the server each time the panel is enabled. Existing rows are reused
 * by index, extra ones are made from the template, and leftover ones are destroyed. The scroll
 * position is then reset. The static instance and showPlayer are reached by each MjRoomItem.
 */
using ZalladexConnection;
using SimpleJSON;
using UnityEngine;
using DarkTonic.MasterAudio;

public class MjRoomList : MBehaviour
{
    public static MjRoomList instance;

    public UIPanel panel;
    public MjRoomItem template;
    public MjShowPlayer showPlayer;

    private Vector3 startPos;
    private Vector2 startOffset;

    private MjRoomItem[] roomList = new MjRoomItem[0];
    void Awake()
    {
        instance = this;

        startPos = transform.localPosition;
        startOffset = panel.clipOffset;
    }
    public void OnEnable()
    {
        Debug.Log("是否打開就執行");

        Loading.Show();
        CustomizeMatch.Mode = 0;
        // The callback hides the loading indicator before building the rows.
        MultiplayerNetwork.instance.ListRoom("11,12,13", "3,5,8", "0,2", OnRoomRetreived);
    }
    public void OnRoomRetreived(JSONClass json)
    {
        Loading.Hide();
        // An empty result with existing rows only hides them and keeps them for reuse. On this
        // path the scroll is not reset.
        if (json["rooms"].Count == 0 && roomList.Length > 0)
        {
            GoUtil.SetActive(roomList, false);
            return;
        }
        MjRoomItem[] newRoomList = new MjRoomItem[json["rooms"].Count];
        for (int i = 0; i < newRoomList.Length; i++)
        {
            if (i < roomList.Length)
            {
                // A reused row keeps its position, and Setup overwrites its contents.
                newRoomList[i] = roomList[i];
            }
            else
            {
                newRoomList[i] = Instantiate(template);
                newRoomList[i].transform.parent = template.transform.parent;
                newRoomList[i].transform.localScale = template.transform.localScale;
                // Each new row sits 120 units lower per index, so i = 2 goes to the template
                // position with y - 240.
                newRoomList[i].transform.localPosition = template.transform.localPosition + Vector3.up * (-120) * i;
            }
            newRoomList[i].Setup((JSONClass) json["rooms"][i]);
        }

        // When the list shrinks, surplus rows are destroyed; 5 old rows and 3 new ones destroys
        // indices 3 and 4.
        for (int i = newRoomList.Length; i < roomList.Length; i++)
        {
            Destroy(roomList[i].gameObject);
        }

        roomList = newRoomList;

        if (transform != null)
        {
            // The panel's position and clip offset are restored to their Awake values, which
            // scrolls back to the top.
            transform.localPosition = startPos;
            panel.clipOffset = startOffset;
        }
    }
}
