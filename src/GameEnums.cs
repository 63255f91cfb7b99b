/*
 * Declares three game-wide enums: the garage screen states, which interface screen is active, and
 * the four swipe directions.
 */
using UnityEngine;

public enum GarageState
{
	Hidden = 0,
	SelectUp = 1,
	UpdateUp = 2
}

public enum InterfaceMode
{
	None = 0,
	MainMenu = 1,
	Settings = 2,
	LevelSelect = 3,
	MultiplayerSelect = 4,
	Lobby = 5,
	Game = 6,
	GameMenu = 7,
	Win = 8,
	Loose = 9
}

public enum SwipeDirection
{
	Left = 0,
	Up = 1,
	Right = 2,
	Down = 3
}
