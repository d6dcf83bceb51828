using UnityEngine;

/// <summary>The button that switches the player's picture between the Facebook picture and the face image; its label says what it switches to.</summary>
public class FaceButton : MonoBehaviour
{
	public static FaceButton instance;

	public bool openandclose = true;
	public UILabel facelabel;

	void Awake()
	{
		instance = this;
	}
}
