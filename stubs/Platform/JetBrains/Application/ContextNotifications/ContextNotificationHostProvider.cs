// Stand-in for the vendor platform's ContextNotificationHostProvider: the hosts of the notifications shown in the IDE's context (the IDE shows them).

namespace JetBrains.Application.ContextNotifications
{
  [ShellComponent]
  public class ContextNotificationHostProvider
  {
  }
}
