/*
 * Fetches the room list from the multiplayer server each time the panel is enabled and mirrors it
 * as CheatRoomItem rows. Rows already built are reused, the template is cloned for extra ones, and
 * surplus rows are destroyed. The panel then scrolls back to its stored start.
 */
using UnityEngine;
using SimpleJSON;
using ZalladexConnection;

public class CheatRoomList : MBehaviour {
	
	public static CheatRoomList instance;
	
	public UIPanel panel;
	public CheatRoomItem template;
	public MjShowPlayer showPlayer;
	
	Vector3 startPos;
	Vector2 startOffset;
	CheatRoomItem[] roomList = new CheatRoomItem[0];
	
	/// <summary>
	/// Start position and clip offset are captured once, so each refresh can return the scroll view
	/// to where it began.
	/// </summary>
	void Awake () {
		instance = this;
		startPos = transform.localPosition;
		startOffset = panel.clipOffset;
	}
	
	public void OnEnable () {
		Loading.Show();
		CustomizeMatch.Mode = 1;
		ZalladexConnection.MultiplayerNetwork.instance.ListRoom("21,22,23", "3,5,8", "1,3", OnRoomRetreived);
	}
	
	void OnRoomRetreived (JSONClass json) {
		Loading.Hide();
		// With an empty reply and existing rows, the rows are only hidden and kept in roomList for
		// reuse.
		if(json["rooms"].Count == 0 && roomList.Length > 0) {
			GoUtil.SetActive(roomList, false);
			return;
		}
		CheatRoomItem[] result = new CheatRoomItem[json["rooms"].Count];
		for(int i = 0; i < result.Length; i++) {
			if(i < roomList.Length) result[i] = roomList[i];
			else {
				result[i] = Instantiate(template);
				result[i].transform.parent = template.transform.parent;
				result[i].transform.localScale = template.transform.localScale;
				// Each new row sits 120 units below the template per index, e.g. index 3 lands 360
				// units lower.
				result[i].transform.localPosition = template.transform.localPosition + Vector3.up * -120 * i;
			}
			result[i].Setup(json["rooms"][i].AsObject);
		}
		for(int i = result.Length; i < roomList.Length; i++) {
			Destroy(roomList[i].gameObject);
		}
		roomList = result;
		transform.localPosition = startPos;
		panel.clipOffset = startOffset;
	}
	
	
}
