// Stand-in for the profiler's host manager component of the IDE: it knows this machine's host only.
using JetBrains.Application.Parts;

namespace JetBrains.Profiler.Host
{
  [JetBrains.Application.ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public sealed class LocalHostManager : IHostManager
  {
  }
}
