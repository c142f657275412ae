/*
 * Declares a debuggee thread as the debugger sees it. This covers its id and name, call stack,
 * physical adapter, suspension and freezing, whether it is active, and its active exception, if
 * any.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Client.Threads
{
  public interface IThread
  {
    long Id { get; }

    [CanBeNull] string Name { get; }

    [NotNull] ICallStack CallStack { get; }

    [NotNull] IThreadPhysicalAdapter PhysicalAdapter { get; }

    bool IsActive { get; }

    bool IsSuspended();

    /// <summary>Whether the debugger keeps the thread stopped when the debuggee continues.</summary>
    bool IsFrozen();

    void SetFrozen(bool frozen);

    void SetActive();

    [CanBeNull] IValueReference ActiveException { get; }
  }
}
