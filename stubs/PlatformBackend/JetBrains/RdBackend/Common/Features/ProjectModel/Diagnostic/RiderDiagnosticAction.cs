// Stand-in for the vendor platform's RiderDiagnosticAction: an action of a diagnostic that the IDE's
// problems view offers, as the protocol's action model.
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic
{
  public sealed class RiderDiagnosticAction : IDiagnosticAction
  {
    public RiderDiagnosticAction(RdProblemsViewActionBase action) { Action = action; }

    public RdProblemsViewActionBase Action { get; }
  }
}
