// Stand-in for the vendor platform's reporting of the MSBuild project host's load problems: each
// project of the solution that could not be loaded is a project load error, collected by the
// solution's diagnostic collectors for as long as the solution is open.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.ProjectModel.Impl;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic
{
  [SolutionComponent]
  public class MsBuildProjectLoadDiagnostics
  {
    public MsBuildProjectLoadDiagnostics(Lifetime lifetime, ISolution solution, IEnumerable<IDiagnosticCollector> collectors)
    {
      var unloaded = (solution as SolutionElement)?.UnloadedProjects ?? new List<SolutionHost.Impl.UnloadedProject>();
      var diagnostics = unloaded.Select(project => (IDiagnostic)new ProjectLoadError(project.ProjectMark, project.Reason)).ToList();
      if (diagnostics.Count == 0) return;
      foreach (var collector in collectors)
        collector.Collect(lifetime, diagnostics);
    }
  }
}
