/// <summary>
/// Language codes; NONE is value zero and therefore the default.
/// </summary>
public enum Language
{
	NONE,
	DE,
	EN,
	ES,
	FR,
	IT,
	PT_BR,
	RU,
	TR
}
