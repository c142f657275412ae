// Stand-in for the vendor platform's LoggerVerbosityLevel: how much of its log a build writes.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public enum LoggerVerbosityLevel
  {
    Quiet,
    Minimal,
    Normal,
    Detailed,
    Diagnostic
  }
}
