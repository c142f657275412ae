using System;
using JetBrains.Annotations;

namespace Mono.Debugging.Utils
{
  /// <summary>
  /// A value computed on first read and kept while the debuggee has not run since; after the
  /// debuggee's timestamp moves on, the next read computes it again.
  /// </summary>
  public sealed class TimestampedValue<T> : InvalidatableValue<T>
  {
    public TimestampedValue([NotNull] IDebuggeeTimeStamp timeStamp, [NotNull] Func<T> factory) : base(timeStamp, factory)
    {
    }
  }
}
