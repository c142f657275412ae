/*
 * Logs each diagnostic at verbose level as "[AttentionKind] Title: PresentableText", then hands
 * the whole collection with its lifetime to ProblemsViewHost, which adds it now and removes it
 * when that lifetime ends.
 */
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProblemsView
{
  [SolutionInstanceComponent]
  public class ProblemsViewDiagnosticsCollector : DefaultDiagnosticCollector
  {
    private readonly ILogger myLogger;
    private readonly ProblemsViewHost myProblemsViewHost;
    
    public ProblemsViewDiagnosticsCollector(ILogger logger, ProblemsViewHost problemsViewHost, IEnumerable<IDiagnosticDecorator> decorators) : base(decorators)
    {
      myLogger = logger;
      myProblemsViewHost = problemsViewHost;
    }

    protected override void PerformCollect(Lifetime lifetime, IReadOnlyCollection<IDiagnostic> diagnostics)
    {
      foreach (var diagnostic in diagnostics)
      {
        myLogger.Verbose($"[{diagnostic.AttentionKind}] {diagnostic.Title}: {diagnostic.PresentableText}");
      }
      // The collection is passed once as a whole, so additions and later removal use the same
      // group.
      myProblemsViewHost.StoreDiagnostic(lifetime, diagnostics);
    }
  }
}
