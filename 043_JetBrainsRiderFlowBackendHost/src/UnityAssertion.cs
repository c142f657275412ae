/*
 * Reports assertion mode as enabled for the solution without consulting any setting or condition.
 */
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Shared;

namespace JetBrains.RiderFlow.BackendHost
{
    [SolutionComponent]
    public class UnityAssertion : IRiderAssertion
    {
        public bool IsAssertModeOn => true; // now assertions are always on
    }
}
