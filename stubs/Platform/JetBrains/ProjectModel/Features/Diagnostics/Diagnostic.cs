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
    private string myClass;
    /// <summary>The group of the problems view that shows the diagnostic (its type's name unless set).</summary>
    public virtual string Class { get => myClass ?? GetType().Name; set => myClass = value; }

    /// <summary>Adds a line to the diagnostic's text.</summary>
    protected void AppendLine(string line) => PresentableText = string.IsNullOrEmpty(PresentableText) ? line : PresentableText + "\n" + line;
  }
}
