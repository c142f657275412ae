// Stand-in for the vendor platform's FileImages: the summaries of the files that the solution-wide
// analysis keeps (a host: the code model's stand-in makes none).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.FileImages
{
  [SolutionComponent]
  public class FileImages
  {
  }
}
