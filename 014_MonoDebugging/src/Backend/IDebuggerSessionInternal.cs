using System;
using JetBrains.Annotations;
using Mono.Debugging.Client;
using Mono.Debugging.Tools;
using Mono.Debugging.Utils;

namespace Mono.Debugging.Backend
{
  /// <summary>What the session offers the parts of the debugger behind it.</summary>
  public interface IDebuggerSessionInternal : IDebuggerSession, IDebuggeeTimeStamp
  {
    [NotNull] IOperationsController OperationsController { get; }

    /// <summary>A value computed again after each time the debuggee runs.</summary>
    [NotNull] TimestampedValue<T> CreateTimestampedValue<T>([NotNull] Func<T> factory);
  }
}
