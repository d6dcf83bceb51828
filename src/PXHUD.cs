using UnityEngine;

/// <summary>The heads-up display over the game's screens (a root of the scene "loading").</summary>
public class PXHUD : MonoBehaviour
{
	public static PXHUD instance;
	public UITexture fbpic;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>Reschedules the device's local notifications; there is no notification device here, so nothing is scheduled.</summary>
	public void UpdateLocalNotifications()
	{
	}
}
