// Stand-in for the vendor platform's helpers of diagnostics in the IDE's problems view.
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic
{
  public static class DiagnosticEx
  {
    public static void AddAction(this JetBrains.ProjectModel.Features.Diagnostics.Diagnostic diagnostic, RdProblemsViewActionBase action) =>
      diagnostic.Actions.Add(new RiderDiagnosticAction(action));
  }
}
