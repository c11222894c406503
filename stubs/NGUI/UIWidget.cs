// Stand-in for NGUI's widgets: UIWidget (color, alpha), UILabel (text), UISprite (spriteName),
// UISlicedSprite, UIFilledSprite (fillAmount) and UITexture (mainTexture). Nothing is drawn; they hold the values.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UISlicedSprite : UISprite
{
}

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
