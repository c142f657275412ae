// Stand-in for the vendor platform's SolutionLoadProgress: the progress of loading a solution that
// the IDE shows.
using JetBrains.Application;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress
{
  [ShellComponent]
  public class SolutionLoadProgress
  {
  }
}
