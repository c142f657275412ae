// Stand-in for the vendor platform's user notifications: the namespace that the inplace
// suggestions' manager imports; the IDE shows notifications, the backend calls nothing of it.
namespace JetBrains.Application.UI.Notifications
{
  public class UserNotifications
  {
  }
}
