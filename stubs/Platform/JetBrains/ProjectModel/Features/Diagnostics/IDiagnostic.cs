// Stand-in for the vendor platform's IDiagnostic: a problem of the solution, of one of its projects or
// of a subsystem, that the IDE shows with the actions it offers.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Features.Diagnostics
{
  public interface IDiagnostic
  {
    string Title { get; }
    string PresentableText { get; }
    string Subsystem { get; }
    DiagnosticAttentionKind AttentionKind { get; }
    IEnumerable<IDiagnosticAction> Actions { get; }
    /// <summary>The kind of the diagnostic, as the IDE groups and counts them.</summary>
    string Class { get; }
  }
}
