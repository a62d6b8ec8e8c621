/// <summary>
/// Selects in-game or menu music, the type that IMusicAudio.SetMusic takes.
/// </summary>
public enum Music
{
	InGame,
	Menu
}
