/*
 * Keeps a fixed ring of pooled floating-text objects plus one separate effect label, reached
 * through a static instance set in Awake. FloatShow picks a color by index, shows the text on the
 * next pooled object and moves a cursor that wraps to zero, so the oldest entry is reused once all
 * are in use. The EffectTxt methods show, retext and hide the single label.
 */
using UnityEngine;

public class FloatTextPanel : MonoBehaviour
{
	public static FloatTextPanel instance;

	public GameObject m_TextObj;
	/// <summary>
	/// Filled in Awake: slot zero is the template's FloatText, and the other slots are clones
	/// parented under this panel.
	/// </summary>
	private FloatText[] m_FloatText;
	
	public int m_MaxCount;

	/// <summary>
	/// Index of the next pooled entry to use, kept within 0 to m_MaxCount minus one.
	/// </summary>
	private int m_Count = 0;
	
	public Color m_DamageColor;

	//FloatShow colors
	public Color m_CoinColor;
	public Color m_GemColor;
	public Color m_AFColor;
	public Color m_TonTonColor;
	public Color m_NewAttackTouchColor;
	public Color m_NewAttackSlideColor;

	private void Awake()
	{
		// Every static method goes through this field, so Awake must run before any of them are
		// called.
		instance = this;

		//Floating text objects
		m_FloatText = new FloatText[m_MaxCount];
		m_FloatText[0] = m_TextObj.GetComponent<FloatText>();
		for (int i = 1; i < m_MaxCount; i++)
		{
			m_FloatText[i] = Instantiate(m_FloatText[0]);
			m_FloatText[i].transform.parent = transform;
			// Sets the scale back to one after the clone is reparented under this panel.
			m_FloatText[i].transform.localScale =  new Vector3(1.0f, 1.0f, 1.0f);
			
		}
	}

	//*************************
	//Actions
	//*************************
	public static void FloatShow(string i_Text, int i_Size, int i_Color, Vector3 i_Position, float i_AlphaSpeed, float i_MoveSpeed)
	{
        Color color;
		if( i_Color == 0 )
        {
            color = instance.m_DamageColor;
        }
		else if( i_Color == 1 )
        {
            color = instance.m_CoinColor;
        }
		else if( i_Color == 2 )
        {
            color = instance.m_GemColor;
        }
		else if( i_Color == 3 )
        {
            color = instance.m_AFColor;
        }
		else if( i_Color == 4 )
        {
            color = instance.m_TonTonColor;
        }
		else if( i_Color == 5 ) 
		{
			color = instance.m_NewAttackTouchColor;
		}
		else
		{
			color = instance.m_NewAttackSlideColor;
		}
		
		instance.m_FloatText[instance.m_Count].Show(i_Text, i_Size, color, i_Position, i_AlphaSpeed, i_MoveSpeed);
		
		// Example: with m_MaxCount 3, the cursor goes 0, 1, 2, then back to 0.
		instance.m_Count ++;
        if( instance.m_Count >= instance.m_MaxCount )
        {
            instance.m_Count = 0;
        }
	}




	public UILabel m_EffectTxt;

	public static void EffectTxtShow(string i_Text, int i_Size, Color i_Color, Vector3 i_Position)
	{
		NguiUtil.SetText( instance.m_EffectTxt, i_Text );
		instance.m_EffectTxt.fontSize = i_Size;
		NguiUtil.SetColor( instance.m_EffectTxt, i_Color );
		instance.m_EffectTxt.transform.position = i_Position;
		instance.m_EffectTxt.SetActive( true );

	}

	/// <summary>
	/// Changes only the text and size, and leaves color, position and visibility as they were.
	/// </summary>
	public static void EffectTxtSet(string i_Text, int i_Size)
	{
		NguiUtil.SetText( instance.m_EffectTxt, i_Text );
		instance.m_EffectTxt.fontSize = i_Size;
	}
	
	public static void EffectTxtClose()
	{
		instance.m_EffectTxt.SetActive( false );
	}
}
