/*
 * Flickers a light by scaling its starting intensity with a curve sampled as a timer runs from 0
 * to 1, picking a random curve each time the timer wraps.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour
{
	private Light myLight;
	private float oriIntensity;
	//times the rate of animation
	public float speed;
	private float timer;
	private int curveIndex;
	public AnimationCurve[] curve=new AnimationCurve[3];

	void Start ()
	{
		myLight = GetComponent<Light> ();
		oriIntensity = myLight.intensity;
	}
	
	void Update ()
	{
		// A curve value of 1 gives the intensity captured in Start.
		myLight.intensity = curve[curveIndex].Evaluate (timer)*oriIntensity;
		// With speed 2 the timer passes 1 after about half a second, so each curve lasts roughly
		// 1/speed seconds.
		timer += Time.deltaTime * speed;
		if (timer > 1) {
			timer = 0;
			curveIndex=Random.Range(0, curve.Length);
		}
	}
}
