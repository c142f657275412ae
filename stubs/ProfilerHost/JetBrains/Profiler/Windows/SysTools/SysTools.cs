// Stand-in for the profiler's system-tools service: the service through which the host reads the
// processes of the machine.
namespace JetBrains.Profiler.Windows.SysTools
{
  public sealed class SysTools
  {
  }
}
