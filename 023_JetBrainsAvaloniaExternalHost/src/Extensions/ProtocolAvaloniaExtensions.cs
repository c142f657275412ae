/*
 * Extension methods that subscribe a handler to a source or signal for a lifetime and run that
 * handler on the Avalonia UI thread. Most variants go through InvokeOnUiThread, which calls the
 * handler inline when already on that thread and posts it otherwise. ScheduleOnUiThread always
 * posts. The conditional variants test their predicate on the UI thread just before calling the
 * handler.
 */
using System;
using Avalonia.Threading;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.AvaloniaExternal.Host.Extensions;

public static class ProtocolAvaloniaExtensions
{
  private static void InvokeOnUiThread([NotNull] Action action)
  {
    if (Dispatcher.UIThread.CheckAccess())
      action();
    else
      Dispatcher.UIThread.Post(action);
  }

  public static void AdviseOnUiThread<T>([NotNull] this ISource<T> signal, Lifetime lifetime,
    [NotNull] Action<T> action)
  {
    signal.Advise(lifetime, v => { InvokeOnUiThread(() => { action(v); }); });
  }

  public static void ScheduleOnUiThread<T>([NotNull] this ISource<T> signal, Lifetime lifetime,
    [NotNull] Action<T> action)
  {
    // Posts even when already on the UI thread, so the handler runs after the current dispatcher
    // work instead of inside the firing call.
    signal.Advise(lifetime, v => { Dispatcher.UIThread.Post(() => { action(v); }); });
  }

  public static void AdviseOnUiThread<T>([NotNull] this ISignal<T> signal, Lifetime lifetime,
    [NotNull] Action<T> action)
  {
    signal.Advise(lifetime, v => { InvokeOnUiThread(() => { action(v); }); });
  }

  public static void AdviseOnUiThreadConditionally<T>([NotNull] this ISignal<T> signal, Lifetime lifetime,
    Func<T, bool> condition,
    [NotNull] Action<T> action)
  {
    signal.Advise(lifetime, v => { InvokeOnUiThread(() => { if (condition(v)) action(v); }); });
  }

  public static void AdviseOnUiThread<T>([NotNull] this ISource<T> signal, Lifetime lifetime,
    [NotNull] Action<T> action, [NotNull] Func<T, bool> condition)
  {
    signal.Advise(lifetime, v => { InvokeOnUiThread(() => { if (condition(v)) action(v); }); });
  }

  public static void AdviseOnUiThread([NotNull] this ISource<Unit> signal, Lifetime lifetime, [NotNull] Action action)
  {
    signal.Advise(lifetime, _ => { InvokeOnUiThread(action); });
  }
}
