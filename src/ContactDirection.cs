/// <summary>
/// Powers of two, so directions OR together: Top | Left equals 5.
/// </summary>
public enum ContactDirection
{
	None = 0,
	Top = 1,
	Down = 2,
	Left = 4,
	Right = 8
}
