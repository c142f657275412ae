// Stand-in for the vendor platform's IHiddenDiagnostic: a diagnostic that is collected but not shown.
namespace JetBrains.ProjectModel.Features.Diagnostics
{
  public interface IHiddenDiagnostic : IDiagnostic
  {
  }
}
