// Stand-in for the vendor platform's Diagnostic: a problem of the solution or of a subsystem that
// the IDE shows, with the actions it offers.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Features.Diagnostics
{
  public class Diagnostic : IDiagnostic
  {
    public string Title { get; set; }
    public string PresentableText { get; set; }
    public string Subsystem { get; set; }
    public DiagnosticAttentionKind AttentionKind { get; set; }
    public List<IDiagnosticAction> Actions { get; set; } = new List<IDiagnosticAction>();
    IEnumerable<IDiagnosticAction> IDiagnostic.Actions => Actions;
    public virtual string Class => GetType().Name;
  }
}
