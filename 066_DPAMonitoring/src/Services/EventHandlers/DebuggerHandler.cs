/*
 * Tracks when the debugged process is stopped at a break and how long those stops last. Break and
 * continue event subscriptions, tied to the given lifetime, flip an observable frozen flag. Each
 * continue that follows a break stores the pause as an interval in a 128-slot ring buffer.
 * InBreakTime sums how much of a queried time range those stored pauses cover.
 */
using DPA.Core.DataCollector.Dal.Debugger;
using DPA.Core.Session;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace DPA.Monitoring.Services.EventHandlers
{
  public class DebuggerHandler : IDebuggerHandler
  {
    private const int Size = 128;
    private readonly Interval[] myBuffer;
    private uint myWriteIndex;
    private readonly ViewableProperty<bool> myIsFrozen;

    public DebuggerHandler([NotNull] IClrEvents clrEvents, Lifetime lifetime)
    {
      myBuffer = new Interval[Size];
      myIsFrozen = new ViewableProperty<bool>(false);

      ulong? lastFreezeTimestamp = null;
      clrEvents.OnDebuggerBreak.AdviseWithTimestamp(lifetime, evt =>
      {
        lastFreezeTimestamp = evt.Timestamp;
        myIsFrozen.Value = true;
      });
      clrEvents.OnDebuggerContinue.AdviseWithTimestamp(lifetime, evt =>
      {
        if (lastFreezeTimestamp.HasValue) Add(lastFreezeTimestamp.Value, evt.Timestamp);
        myIsFrozen.Value = false;
      });
    }

    /// <summary>
    /// The write index grows without bound and is reduced modulo Size, so the 129th pause
    /// overwrites the oldest slot.
    /// </summary>
    private void Add(ulong from, ulong to) => myBuffer[myWriteIndex++ % Size] = new Interval(from, to);

    public IReadonlyProperty<bool> IsFrozen => myIsFrozen;

    public ulong InBreakTime(ulong from, ulong to)
    {
      ulong result = 0;
      // The scan walks from the newest interval backwards and assumes older slots hold earlier
      // times. When nothing has been written yet, i wraps to uint.MaxValue, whose slot 127 holds a
      // default 0..0 interval, so the next check ends the loop.
      var i = myWriteIndex - 1;
      for (var cnt = Size; cnt > 0; cnt--)
      {
        var item = myBuffer[i % Size];
        // Once an interval ends at or before the range start, every older one does too, so the
        // scan stops.
        if (from >= item.To) break;
        if (to <= item.From)
        {
          i--;
          continue;
        }
        if (from <= item.From && to >= item.To)
          result += item.To - item.From;
        else if (item.From <= from && item.To >= to)
          return to - from;
        else if (from <= item.From)
        {
          result += to - item.From;
        }
        else if (from <= item.To)
        {
          // Example: pause 10..20 and query 15..30 add 20 - 15 = 5. No older pause can reach
          // further into the range.
          result += item.To - from;
          break;
        }
        i--;
      }

      return result;
    }

    private record struct Interval(ulong From, ulong To);
  }
}
