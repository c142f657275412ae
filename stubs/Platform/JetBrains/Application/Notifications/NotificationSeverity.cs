// Stand-in for the vendor platform's NotificationSeverity: how serious a notification to the user is.
namespace JetBrains.Application.Notifications
{
  public enum NotificationSeverity
  {
    INFORMATION,
    WARNING,
    ERROR
  }
}
