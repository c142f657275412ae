using System.Threading;
using JetBrains.Annotations;

namespace Mono.Debugging.Client.Threads
{
  public static class ThreadEx
  {
    /// <summary>The state the runtime keeps for the thread.</summary>
    public static ThreadState GetState([NotNull] this IThread thread) => thread.PhysicalAdapter.GetState();
  }
}
