/*
 * Drives a multiplayer lobby drawn with immediate-mode GUI, where a player creates a server or
 * joins one by typed IP address, and the host starts the game for every peer. Start computes every
 * screen rectangle once from screen fractions. OnGUI then picks one of four panels on each pass
 * from Network.isServer, Network.isClient and the isWaitForServerClient flag. Button handlers and
 * Unity's network callbacks set that flag, which moves the screen between the menu, the join form
 * and the connected panels. Buttons are four-rect arrays from GetTrippleButtonRect, drawn and
 * clicked through DrawTrippleButton.
 */
using UnityEngine;

public class Loader : MonoBehaviour 
{
	/// <summary>
	/// Build index of the scene that the StartGame RPC loads on every peer.
	/// </summary>
	public int nextSceneID;
	public GUIStyle textStyle;
	public GUIStyle smallTextStyle;
	
	/// <summary>
	/// Copy of textStyle with black text, made in Start and used for all button labels and for the
	/// invisible clickable button.
	/// </summary>
	private GUIStyle buttonStyle;
	
	public Texture2D rightCreateButtonPart;
	public Texture2D rightJoinButtonPart;
	public Texture2D leftButtonPart;
	public Texture2D middleButtonPart;
	public Texture2D rightButtonPart;

	/// <summary>
	/// Four-rect arrays in the GetTrippleButtonRect layout: index 0 is the click area, and 1 to 3
	/// are the left, middle and right texture slices.
	/// </summary>
	private Rect[] createServerRect;
	private Rect[] joinToServerRect;

	private Rect descriptionTopRect;
	private Rect ipAdressRect;
	private Rect[] connectButtonRect;

	private Rect playersInfoRect;

	private Rect statusDescriptionRect;
	private Rect statusRect;

	private Rect[] backButtonRect;

	private Rect[] StartButtonRect;

	/// <summary>
	/// Heading over the server, client and join panels; its rect is rebuilt to fit the text each
	/// time the text changes.
	/// </summary>
	private string descriptionTop;
	/// <summary>
	/// Text edited in the join form and passed to Network.Connect.
	/// </summary>
	private string ipAdress;

	/// <summary>
	/// True while the join form is showing; the menu branch is skipped while this is set, even when
	/// the peer is neither server nor client.
	/// </summary>
	private bool isWaitForServerClient;

	/// <summary>
	/// Sizes follow the screen: on a 1000x500 screen the standard button is 300x100 (w = 0.3 of the
	/// width, h = 0.2 of the height). Position arguments are fractions of the screen.
	/// </summary>
	protected virtual void Start () {
		// The GUIStyle copy constructor lets the text colour change without altering textStyle
		// itself.
		buttonStyle = new GUIStyle(textStyle);
		buttonStyle.normal.textColor = Color.black;
				
		descriptionTop = string.Empty;
		ipAdress = "192.168.9.175";
		
		float w = Screen.width * 0.3f;
		float h = Screen.height * 0.2f;

		createServerRect = GetTrippleButtonRect(0.5f, 0.3f, w, h, false);
		joinToServerRect = GetTrippleButtonRect(0.5f, 0.55f, w, h, false);
		
		// Initial size only; the button handlers and OnConnectedToServer replace it with a rect
		// measured from the heading text.
		descriptionTopRect = GetRect(0.5f, 0.4f, w, h);
		ipAdressRect = GetRect(0.5f, 0.35f, w, h/2f);
		
		connectButtonRect = GetTrippleButtonRect(0.5f, 0.5f, w, h/2f, true);
		
		// Measured from the localized caption in smallTextStyle, so the rect matches the text
		// exactly.
		statusDescriptionRect = GetLeftRect(0.05f, 0.7f, Localizator.GetString("Connection status"), smallTextStyle);
		statusRect = GetLeftRect(0.05f, 0.75f, w, h/2f);
		
		playersInfoRect = GetRect(0.5f, 0.6f, Screen.width*0.5f, Screen.height*0.3f);

		// Half-size back button centred near the top-right corner.
		backButtonRect = GetTrippleButtonRect(0.9f, 0.1f, w/2f, h/2f, true);
		
		StartButtonRect = GetTrippleButtonRect(0.5f, 0.7f, w, h/2f, true);
	}
	
	/// <summary>
	/// Runs several times per frame, so the font sizes set on the shared skin apply to every call.
	/// The menu, server and client branches are tested before the join form, so the flag alone
	/// decides nothing once the peer is a server or client.
	/// </summary>
	protected virtual void OnGUI () {
		GUI.skin.button.fontSize = 30;
		GUI.skin.textField.fontSize = 30;
		
		if(! Network.isServer && ! isWaitForServerClient && ! Network.isClient)
		{
			if(DrawTrippleButton(createServerRect, leftButtonPart, middleButtonPart, rightCreateButtonPart, Localizator.GetString("Create Server"), buttonStyle))
			{
				// Once the server starts, Network.isServer is true and the server panel replaces
				// this menu on the next pass.
				CreateServer();
				descriptionTop = Localizator.GetString("Provide IP address to your friends");
				descriptionTopRect = GetRect(0.5f, 0.2f, descriptionTop, textStyle);
			}

			if(DrawTrippleButton(joinToServerRect, leftButtonPart, middleButtonPart, rightJoinButtonPart, Localizator.GetString("Join to Server"), buttonStyle))
			{
				descriptionTop = Localizator.GetString("Put server IP address here");
				descriptionTopRect = GetRect(0.5f, 0.2f, descriptionTop, textStyle);
				// Setting the flag selects the join form branch from the next pass.
				isWaitForServerClient = true;
			}
			
			if(DrawTrippleButton(backButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, Localizator.GetString("Back"), buttonStyle))
			{
				Application.LoadLevel(0);
			}
		}
		else if(Network.isServer)
		{
			GUI.Label(descriptionTopRect, descriptionTop, textStyle);
			// Shows the host's own address so others can type it into their join form.
			GUI.Label(ipAdressRect, Network.player.ipAddress, textStyle);
			
			DisplayConnectionStatus();
			DisplayConnectedPlayersTable();
			
			if(DrawTrippleButton(StartButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, Localizator.GetString("Start Game"), buttonStyle))
			{
				// RPCMode.All runs StartGame on every peer, including the host, so all of them
				// load nextSceneID. This needs a NetworkView on the same object.
				this.networkView.RPC ("StartGame", RPCMode.All, new object[0]);
			}
			
			if(DrawTrippleButton(backButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, Localizator.GetString("Back"), buttonStyle))
			{
				DisconnectFromServer();
			}
		}
		else if(Network.isClient)
		{
			GUI.Label(descriptionTopRect, descriptionTop, textStyle);
			
			if(DrawTrippleButton(connectButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, Localizator.GetString("Disconnect from Server"), buttonStyle))
			{
				DisconnectFromServer();
			}

			DisplayConnectionStatus();
			
			if(DrawTrippleButton(backButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, Localizator.GetString("Back"), buttonStyle))
			{
				DisconnectFromServer();
				isWaitForServerClient = false;
			}
		}
		else if(isWaitForServerClient)
		{
			GUI.Label(descriptionTopRect, descriptionTop, textStyle);
			// GUI.TextField returns the edited text on each pass; storing it back is what keeps
			// typed characters.
			ipAdress = GUI.TextField(ipAdressRect, ipAdress);
			
			if(DrawTrippleButton(connectButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, Localizator.GetString("Connect to Server"), buttonStyle))
			{
				JoinToServer();
			}
			
			DisplayConnectionStatus();
			
			if(DrawTrippleButton(backButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, Localizator.GetString("Back"), buttonStyle))
			{
				isWaitForServerClient = false;
			}
		}
	}
	
	#region Server functions

	/// <summary>
	/// Unity calls this on the client after a connection succeeds. The flag can be cleared because
	/// Network.isClient now selects the client panel.
	/// </summary>
	protected virtual void OnConnectedToServer()
	{
		descriptionTop = Localizator.GetString("Wait while server starting the game");
		descriptionTopRect = GetRect(0.5f, 0.2f, descriptionTop, textStyle);
		isWaitForServerClient = false;
	}
	
	/// <summary>
	/// On the server this clears the flag. On a client it reopens the join form with its prompt, so
	/// the user can try again.
	/// </summary>
	protected virtual void OnDisconnectedFromServer()
	{
		if(Network.isServer)
		{
			isWaitForServerClient = false;
		}
		else
		{
			isWaitForServerClient = true;
			descriptionTop = Localizator.GetString("Put server IP address here");
			descriptionTopRect = GetRect(0.5f, 0.2f, descriptionTop, textStyle);
		}
	}
	
	protected virtual void CreateServer ()
	{
		// Allows up to 10 connections on port 25000, with NAT punchthrough turned off.
		Network.InitializeServer(10, 25000, false);
	}
	
	protected virtual void JoinToServer ()
	{
		// The port must match the one CreateServer listens on.
		Network.Connect(ipAdress, 25000);		
	}
	
	/// <summary>
	/// Marks the method as callable by name through networkView.RPC.
	/// </summary>
	[RPC]
	protected virtual void StartGame ()
	{	
		Application.LoadLevel(nextSceneID);	
	}
	
	protected virtual void DisconnectFromServer ()
	{
		Network.Disconnect();
	}

	#endregion

	#region GUI helpers
	
	/// <summary>
	/// Builds a table with a header row, a row for this peer, then one row for each entry in
	/// Network.connections showing its ID, address and last ping.
	/// </summary>
	private void DisplayConnectedPlayersTable()
	{
		// playes info
		NetworkPlayer[] players = Network.connections;
		
		GUILayout.BeginArea(playersInfoRect, smallTextStyle);
		
		GUILayout.BeginHorizontal();
		GUILayout.Label(Localizator.GetString("Player ID"), smallTextStyle);
		GUILayout.FlexibleSpace();

		GUILayout.Label(Localizator.GetString("Player IP address"), smallTextStyle);
		GUILayout.FlexibleSpace();

		GUILayout.Label(Localizator.GetString("Ping"), smallTextStyle);
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label(Network.player.ToString(), smallTextStyle);
		GUILayout.FlexibleSpace();

		GUILayout.Label(Network.player.ipAddress, smallTextStyle);
		GUILayout.FlexibleSpace();

		GUILayout.Label(Network.GetLastPing(Network.player).ToString(), smallTextStyle);
		GUILayout.EndHorizontal();

		GUILayout.BeginVertical();
		for (int i = 0; i < players.Length; i++) 
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label(players[i].ToString(), smallTextStyle);
			GUILayout.FlexibleSpace();

			GUILayout.Label(players[i].ipAddress, smallTextStyle);
			GUILayout.FlexibleSpace();

			GUILayout.Label(Network.GetLastPing(players[i]).ToString(), smallTextStyle);
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();
		GUILayout.EndArea();	
	}

	private void DisplayConnectionStatus()
	{
		GUI.Label(statusDescriptionRect, Localizator.GetString("Connection status"), smallTextStyle);
		// Prints the NetworkPeerType name, such as Disconnected, Connecting, Server or Client.
		GUI.Label(statusRect, Network.peerType.ToString(), smallTextStyle);
	}
	
	#endregion

	#region Rect functions

	/// <summary>
	/// Centres a rect of the given size on a point given as screen fractions. For example, left
	/// 0.5, top 0.3 and size 300x100 on a 1000x500 screen give x 350 and y 100.
	/// </summary>
	protected Rect GetRect(float left, float top, float width, float height)
	{
		return new Rect(Screen.width*left-width/2, Screen.height*top-height/2, width, height);
	}

	/// <summary>
	/// Same centring, with the size measured from the string in the given style.
	/// </summary>
	protected Rect GetRect(float left, float top, string contentString, GUIStyle style)
	{
		Vector2 sizes = style.CalcSize(new GUIContent(contentString));
		return new Rect(Screen.width*left-sizes.x/2, Screen.height*top-sizes.y/2, sizes.x, sizes.y);
	}

	protected Rect GetRect(float left, float top, GUIContent content, GUIStyle style)
	{
		Vector2 sizes = style.CalcSize(content);
		return new Rect(Screen.width*left-sizes.x/2, Screen.height*top-sizes.y/2, sizes.x, sizes.y);
	}

	/// <summary>
	/// Puts the left edge at the fraction and centres only vertically.
	/// </summary>
	protected Rect GetLeftRect(float left, float top, float width, float height)
	{
		return new Rect(Screen.width*left, Screen.height*top-height/2, width, height);
	}
	
	protected Rect GetLeftRect(float left, float top, string contentString, GUIStyle style)
	{
		Vector2 sizes = style.CalcSize(new GUIContent(contentString));
		return new Rect(Screen.width*left, Screen.height*top-sizes.y/2, sizes.x, sizes.y);
	}

	/// <summary>
	/// Simple buttons split into 10/80/10 percent slices; the others split into 10/60/30. For
	/// example, width 300 gives slices of 30, 180 and 90, each starting where the previous one
	/// ends.
	/// </summary>
	protected Rect[] GetTrippleButtonRect(float left, float top, float width, float height, bool isSimpleButton)
	{
		// Index 0 covers the whole button and is the only area that receives clicks.
		Rect[] rects = new Rect[4];
		rects[0] = GetRect(left, top, width, height);
		
		if(isSimpleButton)
		{
			rects[1] = new Rect(Screen.width*left - width/2, Screen.height*top-height/2, width*0.1f, height);
			rects[2] = new Rect(Screen.width*left - width/2 + width*0.1f, Screen.height*top-height/2, width*0.8f, height);
			rects[3] = new Rect(Screen.width*left - width/2 + width*0.9f, Screen.height*top-height/2, width*0.1f, height);
		}
		else
		{
			rects[1] = new Rect(Screen.width*left - width/2, Screen.height*top-height/2, width*0.1f, height);
			rects[2] = new Rect(Screen.width*left - width/2 + width*0.1f, Screen.height*top-height/2, width*0.6f, height);
			rects[3] = new Rect(Screen.width*left - width/2 + width*0.7f, Screen.height*top-height/2, width*0.3f, height);
		}
		
		return rects;
	}

	/// <summary>
	/// Expects the four-rect array from GetTrippleButtonRect. Textures are drawn first and the
	/// label sits on the middle slice. The empty-text button over rects[0] reports the click, so
	/// the result is true only on the GUI pass where the click registers.
	/// </summary>
	protected bool DrawTrippleButton(Rect[] rects, Texture2D leftTexture, Texture2D centerTexture, Texture2D rightTexture, string text, GUIStyle style)
	{
		GUI.DrawTexture(rects[1], leftTexture);
		GUI.DrawTexture(rects[2], centerTexture);
		GUI.DrawTexture(rects[3], rightTexture);
		GUI.Label(rects[2], text, style);
		if(GUI.Button(rects[0], string.Empty, style))
		{
			return true;
		}
		
		return false;
	}


	#endregion
}
