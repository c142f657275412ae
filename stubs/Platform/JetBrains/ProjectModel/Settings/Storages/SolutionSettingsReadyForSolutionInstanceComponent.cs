// Stand-in for the vendor platform's SolutionSettingsReadyForSolutionInstanceComponent: a solution
// instance component whose creation means that the solution's settings are ready.
using JetBrains.ProjectModel;

namespace JetBrains.ProjectModel.Settings.Storages
{
  [SolutionInstanceComponent]
  public class SolutionSettingsReadyForSolutionInstanceComponent
  {
  }
}
