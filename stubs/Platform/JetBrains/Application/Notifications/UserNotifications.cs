// Stand-in for the vendor platform's UserNotifications: the notifications to the user that the IDE
// shows (the collection of them; who tells the user adds one).
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Notifications
{
  [ShellComponent]
  public class UserNotifications
  {
    public UserNotifications(Lifetime lifetime)
    {
      AllNotifications = new CollectionEvents<INotification>(lifetime, "AllNotifications", new List<INotification>(), false);
    }

    public ICollectionEvents<INotification> AllNotifications { get; }
  }
}
