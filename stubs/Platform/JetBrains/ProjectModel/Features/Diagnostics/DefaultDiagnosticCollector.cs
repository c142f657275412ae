// Stand-in for the vendor platform's DefaultDiagnosticCollector: has the decorators decorate each
// diagnostic, then hands them on to the collector's own work.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.Features.Diagnostics
{
  public abstract class DefaultDiagnosticCollector : IDiagnosticCollector
  {
    private readonly List<IDiagnosticDecorator> myDecorators;

    protected DefaultDiagnosticCollector(IEnumerable<IDiagnosticDecorator> decorators)
    {
      myDecorators = decorators.ToList();
    }

    public void Collect(Lifetime lifetime, IReadOnlyCollection<IDiagnostic> diagnostics)
    {
      foreach (var diagnostic in diagnostics)
      foreach (var decorator in myDecorators)
        decorator.Decorate(diagnostic);
      PerformCollect(lifetime, diagnostics);
    }

    protected abstract void PerformCollect(Lifetime lifetime, IReadOnlyCollection<IDiagnostic> diagnostics);
  }
}
