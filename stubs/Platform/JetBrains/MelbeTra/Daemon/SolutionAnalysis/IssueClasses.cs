// Stand-in for the vendor platform's IssueClasses: the kinds of issues the inspections report (a
// host: the code model's stand-in inspects nothing).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  [SolutionComponent]
  public class IssueClasses
  {
  }
}
