// Stand-in for the vendor platform's UiSmoothnessToolkit: knows the UI thread that the main
// dispatcher runs on, and tells, while enabled, how long operations have run when they check for
// interruption.
using System.Threading;

namespace JetBrains.Util.Concurrency
{
  public static class UiSmoothnessToolkit
  {
    public static Thread UiThread { get; set; }

    /// <summary>Whether the toolkit measures the UI thread for a playback (performance test) while the lifetime lasts.</summary>
    public static bool IsEnabledForPlayback { get; private set; }

    public static void EnableForPlayback(JetBrains.Lifetimes.Lifetime lifetime) =>
      lifetime.Bracket(() => IsEnabledForPlayback = true, () => IsEnabledForPlayback = false);

    /// <summary>Whether long operations tell when they check for interruption, while a lifetime lasts.</summary>
    public static bool IsEnabled { get; private set; }

    public static void Enable(JetBrains.Lifetimes.Lifetime lifetime) => lifetime.Bracket(() => IsEnabled = true, () => IsEnabled = false);

    /// <summary>
    /// Fires on the thread of a long operation each time it checks for interruption, with the
    /// stopwatch started when its interruptible part began, or null when that part ends.
    /// </summary>
    public static JetBrains.Collections.Viewable.Signal<LocalStopwatch?> CheckForInterruptCalled { get; } = new JetBrains.Collections.Viewable.Signal<LocalStopwatch?>();
  }
}
