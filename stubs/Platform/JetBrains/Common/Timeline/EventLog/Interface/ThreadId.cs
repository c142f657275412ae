// Stand-in for the profiling engine's ThreadId: a thread of the timeline's event log, or the
// pseudo-thread of the events that belong to none.
using System;

namespace JetBrains.Common.Timeline.EventLog.Interface
{
  public readonly struct ThreadId : IEquatable<ThreadId>
  {
    public static readonly ThreadId Global = new ThreadId(uint.MaxValue);

    private readonly uint myValue;

    public ThreadId(uint value) { myValue = value; }

    public static explicit operator uint(ThreadId threadId) => threadId.myValue;

    public bool Equals(ThreadId other) => myValue == other.myValue;
    public override bool Equals(object obj) => obj is ThreadId other && Equals(other);
    public override int GetHashCode() => (int)myValue;
  }
}
