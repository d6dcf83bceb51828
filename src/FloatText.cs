/*
 * Animates a label that fades out while sliding from an offset back to its resting position, then
 * deactivates itself. Show sets text, size, colour, position and speeds, then turns the object off
 * and on so that OnEnable restarts the tween from the new position.
 */
using UnityEngine;
using System.Collections;

public class FloatText : MonoBehaviour {
	public float m_AlphaSpeed;
	public float m_MoveSpeed;
	public Vector3 m_ShowPostiton;
	
	private UIWidget myWidget;
	private float fadeInTimer = 0;
	private float flyInTimer = 0;
	private Vector3 origPos;
	private Vector3 startPos;
	
	void OnEnable(){
		myWidget = GetComponent<UIWidget>();
		
		origPos = myWidget.cachedTransform.localPosition;
		// The widget starts at the offset position and moves toward origPos.
		startPos = origPos + m_ShowPostiton;
		StartCoroutine(tween());
	}
	
	public void Show(string i_Text, int i_Size, Color i_Color, Vector3 i_Position, float i_AlphaSpeed, float i_MoveSpeed){
		UILabel _Label = GetComponent<UILabel>();
		_Label.text = i_Text;
		_Label.fontSize = i_Size;
		_Label.gradientBottom = i_Color;
		
		transform.localPosition = i_Position;
		
		m_AlphaSpeed = i_AlphaSpeed;
		m_MoveSpeed = i_MoveSpeed;
		
		gameObject.SetActive(false);
		gameObject.SetActive(true);
	}
	
	private IEnumerator tween(){
        fadeInTimer = flyInTimer = 0;
        // Runs until both timers pass 1 on unscaled time, so a paused timeScale does not stall it.
        // For example, a speed of 2 fades out in about half a second. Lerp clamps, so the faster
        // tween holds at its end value.
        while (fadeInTimer <= 1 || flyInTimer <= 1){
            fadeInTimer += Time.unscaledDeltaTime * m_AlphaSpeed;
            flyInTimer += Time.unscaledDeltaTime * m_MoveSpeed;
			
            myWidget.alpha = Mathf.Lerp(1f, 0f, fadeInTimer);
			
            myWidget.cachedTransform.localPosition = Vector3.Lerp(startPos, origPos, flyInTimer);
			
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
