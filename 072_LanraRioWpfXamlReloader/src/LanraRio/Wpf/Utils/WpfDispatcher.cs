/*
 * Runs actions on the Application's dispatcher, either synchronously or queued with a priority,
 * and wraps each one so that exceptions are logged instead of thrown. With no application, no
 * dispatcher, or a dispatcher that is shutting down, an error is logged and the action is skipped.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using JetBrains.Annotations;

namespace LanraRio.Wpf.Utils;

internal static class WpfDispatcher
{
  public static void InvokeOnMainThread(Action action) =>
    GetDispatcher()?.Invoke(() => SafeInvoke(action));

  public static void BeginInvokeOnMainThread(DispatcherPriority priority, Action action) =>
    GetDispatcher()?.BeginInvoke(priority, (Delegate)(Action)(() => SafeInvoke(action)));

  private static void SafeInvoke(Action action)
  {
    try
    {
      action();
    }
    catch (Exception e)
    {
      HotReloadAgent.LogError("Unable to perform operation on the main UI thread", e);
    }
  }

  [CanBeNull]
  private static Dispatcher? GetDispatcher()
  {
    // Cases run in order: the null application comes first, so the later cases can safely read
    // Dispatcher.
    switch (Application.Current)
    {
      case null:
        HotReloadAgent.LogError("Application.Current is null, cannot dispatch to UI thread");
        return null;
      case { Dispatcher: null }:
        HotReloadAgent.LogError("Application.Dispatcher is null, cannot dispatch to UI thread");
        return null;
      case { Dispatcher.HasShutdownStarted: true } or { Dispatcher.HasShutdownFinished: true }:
        HotReloadAgent.LogError("Dispatcher has shutdown, cannot dispatch to UI thread");
        return null;
      default:
        return Application.Current.Dispatcher;
    }
  }
}
