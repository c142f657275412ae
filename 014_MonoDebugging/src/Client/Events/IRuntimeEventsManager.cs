using JetBrains.Collections.Viewable;
using JetBrains.Core;

namespace Mono.Debugging.Client.Events
{
  /// <summary>Turns a runtime's debugging events into the session's signals.</summary>
  public interface IRuntimeEventsManager
  {
    /// <summary>Fired once the debuggee's runtime has started (before its code runs).</summary>
    ISignal<Unit> ProcessStarted { get; }
  }
}
