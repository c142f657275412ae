// Stand-in for the vendor platform's SelfProfilingStatus: the stages of a self-profiling run.
namespace JetBrains.Application.UI.Help.ExceptionReport.SelfProfilingTool
{
  public enum SelfProfilingStatus
  {
    Collecting,
    Saved,
    Failed
  }
}
