// Stand-in for the memory profiler's standalone application: what a workspace's session does,
// profiling an application or not.
namespace JetBrains.dotMemory.Model.Interface
{
  public enum RunningMode
  {
    Idle,
    Profile
  }
}
