// Stand-in for the vendor platform's IssuePointer: a reference to an issue that the solution-wide
// analysis found (the stand-in's analysis finds none).

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  public class IssuePointer
  {
  }
}
