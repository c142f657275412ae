// Stand-in for the vendor platform's RoslynUserNotifications: tells the user of an exception of the
// compiler platform's code that runs in the backend; the product shows it.
using JetBrains.Lifetimes;

namespace JetBrains.Application.Notifications
{
  public abstract class RoslynUserNotifications
  {
    protected RoslynUserNotifications(Lifetime lifetime, UserNotifications userNotifications)
    {
      MyLifetime = lifetime;
      UserNotifications = userNotifications;
    }

    protected Lifetime MyLifetime { get; }
    protected UserNotifications UserNotifications { get; }

    public abstract void NotifyOnUserException(string title, string body);
  }
}
