// Stand-in for the vendor platform's IRoslynDiagnosticsTrackerFacade: the analyzer worker's service
// that tells which diagnostics each analyzer of each project can report.
using System;
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Roslyn.Host.Models;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Roslyn.Host.Facade
{
  public interface IRoslynDiagnosticsTrackerFacade
  {
    /// <summary>Calls the handler with each new list of the diagnostics, for as long as the list holds.</summary>
    void ViewDiagnostics(Lifetime lifetime, Action<Lifetime, IReadOnlyList<UpdatedDiagnostic>> handler);

    public sealed record UpdatedDiagnostic(IProject Project, TargetFrameworkId TargetFrameworkId, RdAnalyzerReference AnalyzerReference, IReadOnlyList<RoslynDiagnostic> Diagnostics);
  }
}
