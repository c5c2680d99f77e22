// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture, UIPanel): only the members
// that the game's scripts call. Nothing is drawn; a widget shows with its color's alpha times the
// alpha of the UIPanel above it.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	float fill = 1;
	/// <summary>Kept within 0..1, as NGUI does.</summary>
	public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	float panelAlpha = 1;
	/// <summary>Kept within 0..1, as NGUI does.</summary>
	public float alpha { get => panelAlpha; set => panelAlpha = Mathf.Clamp01(value); }
}
