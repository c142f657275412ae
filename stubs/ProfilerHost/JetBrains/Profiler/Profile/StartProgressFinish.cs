// Stand-in for the profiler host's stages of a snapshot download.
namespace JetBrains.Profiler.Profile
{
  public enum StartProgressFinish
  {
    Start,
    Progress,
    Finish
  }
}
