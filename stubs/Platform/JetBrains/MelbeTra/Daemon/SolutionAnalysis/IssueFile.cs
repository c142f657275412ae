// Stand-in for the vendor platform's file of an issue: the source file that the issue stands in.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  public sealed class IssueFile
  {
    public IssueFile(IPsiSourceFile file) { File = file; }

    public IPsiSourceFile File { get; }
  }
}
