using UnityEngine;

public class LoadingLabel : MonoBehaviour
{
	private UILabel myLabel;
	private int count = 0;
	private float timer = 0.0f;
	//times the rate of animation
	public float speed = 2.0f;
	// Use this for initialization
	void Start ()
	{
		myLabel = GetComponent<UILabel> ();
		updateLabel ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		 
		timer += Time.deltaTime * speed;
		if (timer>=1.0f) {
			timer=0.0f;
			count++;
			if (count > 3) {
				count = 0;
			}
			updateLabel();
		}
	}

	void updateLabel ()
	{
		// count runs 0..3, padding to 7..10 characters, so count 2 gives "Loading..".
		myLabel.text = "Loading".PadRight (7 + count, '.');
	}
}
