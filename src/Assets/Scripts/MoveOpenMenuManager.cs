// The lobby menu to open when the player comes back
public class MoveOpenMenuManager
{
	public static MoveOpenMenuManager Instance = new MoveOpenMenuManager();

	public MainLobbyMenu moveMainLobbyMenu;

	public void Initialize()
	{
		moveMainLobbyMenu = MainLobbyMenu.None;
	}
}
