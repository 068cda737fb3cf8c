// The game's small enums
public enum GamePlayMode
{
	Single_Stage,
	Single_Mode,
	Single_Mini,
	Multi_1,
	Multi_2,
	Multi_3,
	Multi_4,
	Multi_5,
	OfflineBattle,
	Size
}

public enum MainLobbyMenu
{
	None,
	Stage,
	TimeRace,
	Multi,
	ItemShop,
	Size
}

// In the order of the lobby's mainLobbyButtons
public enum SelectedLobbyType
{
	Stage,
	TimeRace,
	Multi,
	Equipment,
	Size
}

public enum PlayerActionState
{
	FireReady
}

public enum BGMSound
{
	bgm_lobby
}

public enum SystemSound
{
	sys_back_button
}

public enum PopupType
{
	MB_OK,
	MB_OKCancle
}

public enum FileType
{
	prefab
}
