// Stand-in for the vendor platform's IDiagnosticDecorator: adds to a diagnostic (its actions, say)
// before it is collected.
namespace JetBrains.ProjectModel.Features.Diagnostics
{
  public interface IDiagnosticDecorator
  {
    void Decorate(IDiagnostic diagnostic);
  }
}
