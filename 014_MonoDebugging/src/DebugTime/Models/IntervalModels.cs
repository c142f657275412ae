namespace Mono.Debugging.DebugTime.Models
{
  /// <summary>Names one interval, so that its closing border finds its opening one.</summary>
  public readonly record struct IntervalId(long Value);

  /// <summary>Where an interval opens or closes: its id and the high-resolution counter's value (<c>Stopwatch.GetTimestamp</c>) then.</summary>
  public readonly record struct IntervalBorder(IntervalId Id, long Qpc);

  /// <summary>A time the debugger held the debuggee stopped, from start to end in counter ticks.</summary>
  public readonly record struct DebuggerStopInterval(long Start, long End)
  {
    public long Length => End - Start;

    /// <summary>Whether the time is within the interval, its ends included.</summary>
    public bool Contains(long time) => Start <= time && time <= End;
  }
}
