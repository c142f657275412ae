// Stand-in for the vendor platform's DiagnosticAttentionKind: how much a diagnostic asks for the
// user's attention.
namespace JetBrains.ProjectModel.Features.Diagnostics
{
  public enum DiagnosticAttentionKind
  {
    None,
    Information,
    Warning,
    Error
  }
}
