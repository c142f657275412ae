using System;
using JetBrains.Annotations;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Client.Events;

namespace Mono.Debugging.Client
{
  public static class IDebuggerSessionEx
  {
    /// <summary>
    /// Executes the <paramref name="action"/>. 
    /// The method <see cref="IDebuggerSession.SetEnableCustomNotification"/> is used to specify the notification processing strategy.
    /// </summary>
    /// <param name="enabledNotifications">true - will process custom notifications while evaluating, false - will resume execution without custom notification</param>
    public static T WithCustomNotificationsMode<T>(this IDebuggerSession session, bool enabledNotifications,
      [InstantHandle] Func<T> action)
    {
      // The opposite mode is restored afterwards even if the action throws. This assumes the mode
      // was the opposite of enabledNotifications before the call.
      session.SetEnableCustomNotification(enabledNotifications);
      try
      {
        return action();
      }
      finally
      {
        session.SetEnableCustomNotification(!enabledNotifications);
      }
    }

    public static void OnCorLibLoaded(this IDebuggerSession session,Action<IModuleInfo> action)
    {
      // The handler is never unsubscribed and runs for every later core library load.
      session.ModuleLoaded += delegate(object _, ModuleLoadedEventArgs args)
      {
        if (args.ModuleInfo.IsCorLib)
          action(args.ModuleInfo);
      };
    }
  }
}
