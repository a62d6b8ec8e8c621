/// <summary>
/// Setting keys for sound effects, music, ads and notifications.
/// </summary>
public enum SettingsType
{
	SFX,
	MUSIC,
	ADS_ENABLED,
    NOTIFICATIONS_ENABLED
}
