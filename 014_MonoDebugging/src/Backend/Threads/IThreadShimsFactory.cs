using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Backend.Threads
{
  /// <summary>What a runtime adds to a thread: the adapter that reads it, and its call stack.</summary>
  public interface IThreadShimsFactory<TThread>
  {
    [NotNull] IThreadPhysicalAdapter CreatePhysicalAdapter([NotNull] IThread<TThread> thread);

    [NotNull] ICallStack CreateCallStack([NotNull] IThread<TThread> thread);
  }
}
