// Stand-in for NGUI's widgets (UIWidget, UILabel, UIBasicSprite, UISprite, UITexture, UI2DSprite): nothing
// is drawn; the values the scripts set (text, sprite, texture, colour, fill, size, flip) are kept and can be read back.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	public int depth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
	public void SetDimensions(int w, int h) { mWidth = w; mHeight = h; }
	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }
	/// <summary>Sizes the widget to its art's own size: the art is a placeholder, so the size stays.</summary>
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	public int fontSize = 20;
	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;
	/// <summary>
	/// A null text stays null here; NGUI's setter stores an empty string instead.
	/// </summary>
	public string text { get { return mText; } set { mText = value; } }
}

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }
	[SerializeField] protected Flip mFlip = Flip.Nothing;
	public Flip flip { get { return mFlip; } set { mFlip = value; } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] Sprite mSprite;
	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}
