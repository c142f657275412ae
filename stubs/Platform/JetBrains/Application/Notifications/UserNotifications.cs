// Stand-in for the vendor platform's UserNotifications: the IDE's balloons that tell the user of
// something (the IDE shows them; nothing here asks for one yet).
namespace JetBrains.Application.Notifications
{
  [ShellComponent]
  public class UserNotifications
  {
  }
}
