using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;

namespace Mono.Debugging.Backend.Threads
{
  /// <summary>Reads a thread of the debuggee through its runtime.</summary>
  public interface IThreadPhysicalAdapter
  {
    long GetId();

    [CanBeNull] string GetName();

    /// <summary>The state the runtime keeps for the thread (running, waiting, stopped, ...).</summary>
    System.Threading.ThreadState GetState();

    [CanBeNull] IValueReference GetActiveExceptionReference();
  }

  public interface IThreadPhysicalAdapter<out TValue> : IThreadPhysicalAdapter
  {
    [CanBeNull] TValue GetActiveException();
  }
}
