// Stand-in for the vendor platform's UiSmoothnessToolkit: knows the UI thread that the main
// dispatcher runs on.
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
  }
}
