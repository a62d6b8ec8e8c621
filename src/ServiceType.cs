/// <summary>
/// Identifies service kinds; Database and DB are separate entries.
/// </summary>
public enum ServiceType
{
	Analytics,
	Audio,
	Database,
	UserService,
	ScoreManager,
	Advertising,
	DB
}
