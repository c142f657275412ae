// Stand-in for the vendor platform's IContextNotificationHost: shows the notifications of running
// operations in the IDE's context.
namespace JetBrains.Application.ContextNotifications
{
  public interface IContextNotificationHost
  {
    void Create(ContextNotificationModel model);
  }
}
