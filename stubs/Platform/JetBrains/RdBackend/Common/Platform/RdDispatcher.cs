// Stand-in for the vendor platform's RdDispatcher: the dispatcher of the protocol's actions on the
// main thread; the stand-in protocol runs its actions through the shell's dispatcher unnamed, so it
// knows no action by the name of the queue entry that runs it.
using JetBrains.Application;

namespace JetBrains.RdBackend.Common.Platform
{
  [ShellComponent]
  public class RdDispatcher
  {
    public string TryGetActionName(string primaryTaskName) => null;
  }
}
