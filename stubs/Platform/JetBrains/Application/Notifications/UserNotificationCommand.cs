// Stand-in for the vendor platform's UserNotificationCommand: an additional action of a
// notification, with its title.
using System;

namespace JetBrains.Application.Notifications
{
  public class UserNotificationCommand
  {
    public UserNotificationCommand(string title, Action action)
    {
      Title = title;
      Action = action;
    }

    public string Title { get; }
    public Action Action { get; }
  }
}
