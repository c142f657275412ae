// Stand-in for the vendor platform's RiderInspectionWindowRegistrar: opens the IDE's dialog of the
// scope to run inspections on (a host: the IDE draws the dialog and runs what it chooses).
using JetBrains.MelbeTra.Daemon.SolutionAnalysis.Issues;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model.Inspections;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.RunInspection
{
  [SolutionComponent]
  public class RiderInspectionWindowRegistrar
  {
    public void ShowInspectionScopeDialog(IssueTypeGroup group, IProject project, RiderInspectionScopeModel scope, int? projectModelId)
    {
    }
  }
}
