// Stand-in for the vendor platform's ContextNotificationHostBase: the host of the context
// notifications, which tells of each one created; a product's host shows them its own way.
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Application.ContextNotifications
{
  public abstract class ContextNotificationHostBase : IContextNotificationHost
  {
    protected ContextNotificationHostBase(Lifetime lifetime, IThreading threading, IActionManager actionManager)
    {
    }

    public ISignal<ContextNotificationModel> NotificationCreated { get; } = new Signal<ContextNotificationModel>();

    public void Create(ContextNotificationModel model) => NotificationCreated.Fire(model);
  }
}
