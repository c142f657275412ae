/*
 * Carries a debugger session request to register the module with the given MVID, with an optional
 * location that may be null.
 */
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.Debugger.Sessions.Requests
{
    internal class RegisterModuleRequest : IDebuggerSessionRequest
    {
        public System.Guid Mvid { get; }
        [CanBeNull] public string Location { get; }

        public RegisterModuleRequest(System.Guid mvid, [CanBeNull] string location)
        {
            Mvid = mvid;
            Location = location;
        }
    }
}
