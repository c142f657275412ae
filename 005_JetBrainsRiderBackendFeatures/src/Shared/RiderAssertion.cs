/*
 * Reports whether backend document assertions are enabled, reading the flag from the solution's
 * protocol diagnostics model each time IsAssertModeOn is queried.
 */
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Shared;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Shared
{
    [SolutionComponent]
    public class RiderAssertion : IRiderAssertion
    {
        private readonly SolutionDiagnosticsModel myHost;

        public RiderAssertion(ISolution solution)
        {
            myHost = solution.GetProtocolSolution().GetDiagnosticsModel();
        }

        public bool IsAssertModeOn => myHost.BackendDocumentAssertEnabled.Value;
    }
}
