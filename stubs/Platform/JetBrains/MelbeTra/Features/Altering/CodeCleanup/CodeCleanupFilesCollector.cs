// Stand-in for the vendor platform's CodeCleanupFilesCollector: the files of a solution that a code cleanup runs on.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup
{
  public class CodeCleanupFilesCollector
  {
    public CodeCleanupFilesCollector(ISolution solution) { Solution = solution; }
    public ISolution Solution { get; }
  }
}
