/*
 * Notification provider adding Init and SetDailyLevelNotifications, which takes a double time.
 */
using BrataRen.Framework.Services;

public interface INotification : IProvider {
	void Init();
	void RegisterNotificationService();
	bool isEnabled { get; set; }
	void SetDailyLevelNotifications( double time );
}
