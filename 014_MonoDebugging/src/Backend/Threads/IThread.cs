using JetBrains.Annotations;

namespace Mono.Debugging.Backend.Threads
{
  /// <summary>A thread together with the runtime's own thread object.</summary>
  public interface IThread<out TThread> : Client.Threads.IThread
  {
    [NotNull] TThread Thread { get; }
  }
}
