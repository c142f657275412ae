// Stand-in for the coverage core's control of a running coverage session, as its controller window
// hands it on.
namespace JetBrains.dotCover.Core.ProfilerLauncher
{
  public interface IProfilerController
  {
  }
}
