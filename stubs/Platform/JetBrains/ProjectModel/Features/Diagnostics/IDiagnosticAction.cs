// Stand-in for the vendor platform's IDiagnosticAction: an action that a diagnostic offers.
namespace JetBrains.ProjectModel.Features.Diagnostics
{
  public interface IDiagnosticAction
  {
  }
}
