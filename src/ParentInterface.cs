using UnityEngine;

/// <summary>
/// Base of the IMGUI screens: the mode, the texts and the button rects that every screen lays out
/// from Interface's button sizes, and the ad banner along the bottom.
/// </summary>
public class ParentInterface : MonoBehaviour {
	public InterfaceMode Mode;
	public Texture2D Banner;
	public string LeftUpText = string.Empty;
	public string CenterText = string.Empty;
	
	protected Rect leftTextRect;
	protected Rect topTextRect;
	protected Rect centerTextRect;
	protected Rect centerLeftButton;
	protected Rect centerButton;
	protected Rect centerRightButton;
	protected Rect rightTopButton;
	
	protected GUIStyle defaultStyle;
	
	public virtual void Start () {
		float x = Interface.defaultButtonSizeX;
		float y = Interface.defaultButtonSizeY;
		
		// Texts run along the top; the three menu buttons sit side by side in the middle of the
		// screen, a quarter button apart, with the centre text above them.
		leftTextRect = new Rect(x / 4, y / 4, Screen.width / 2, y / 2);
		topTextRect = new Rect(0, y / 4, Screen.width, y / 2);
		centerButton = new Rect(Screen.width / 2 - x / 2, Screen.height / 2 - y / 2, x, y);
		centerLeftButton = new Rect(centerButton.x - x * 1.25f, centerButton.y, x, y);
		centerRightButton = new Rect(centerButton.x + x * 1.25f, centerButton.y, x, y);
		centerTextRect = new Rect(0, centerButton.y - y * 1.25f, Screen.width, y);
		rightTopButton = new Rect(Screen.width - x * 1.25f, y / 4, x, y);
		
		defaultStyle = new GUIStyle();
		defaultStyle.fontSize = (int)(y / 3);
		defaultStyle.alignment = TextAnchor.MiddleCenter;
		defaultStyle.normal.textColor = Color.white;
		
		Init();
	}
	
	public virtual void Init () {
	}
	
	public virtual void OnGUI () {
		if (Interface.BannerShow)
			GUI.DrawTexture(new Rect(0, Screen.height - Interface.bannerSizeY, Interface.bannerSizeX, Interface.bannerSizeY), Banner);
	}
	
	public virtual void Update () {
	}
	
	protected void ShadowLabel(Rect rect, string text) {
		ShadowLabel(rect, text, TextAnchor.MiddleCenter);
	}
	
	/// <summary>
	/// Black text two pixels down and right, then white text over it.
	/// </summary>
	protected void ShadowLabel(Rect rect, string text, TextAnchor anchor) {
		GUIStyle style = new GUIStyle(defaultStyle);
		style.alignment = anchor;
		style.normal.textColor = Color.black;
		GUI.Label(new Rect(rect.x + 2, rect.y + 2, rect.width, rect.height), text, style);
		style.normal.textColor = Color.white;
		GUI.Label(rect, text, style);
	}
}
