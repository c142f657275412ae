// Stand-in for the vendor platform's IDiagnosticCollector: takes the diagnostics of the solution, each
// shown for as long as its lifetime lasts.
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.Features.Diagnostics
{
  public interface IDiagnosticCollector
  {
    void Collect(Lifetime lifetime, IReadOnlyCollection<IDiagnostic> diagnostics);
  }
}
