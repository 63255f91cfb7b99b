/*
 * Subclasses the lobby so each network step can be overridden. Every override here calls only its
 * base method, so the behaviour is the same as Loader's.
 */
using UnityEngine;

public class NetworkLoader : Loader 
{
	protected override void Start () {
		base.Start ();
	}
	
	protected override void OnGUI () {
		base.OnGUI();
	}
	
	#region Server functions
	
	protected override void CreateServer ()
	{
		base.CreateServer();
	}
	
	protected override void JoinToServer ()
	{
		base.JoinToServer();
	}
	
	protected override void DisconnectFromServer ()
	{
		base.DisconnectFromServer();
	}

	protected override void OnConnectedToServer()
	{
		base.OnConnectedToServer();
	}
	
	protected override void OnDisconnectedFromServer()
	{
		base.OnDisconnectedFromServer();
	}

	[RPC]
	protected override void StartGame ()
	{	
		base.StartGame();
	}
	
	#endregion
}
