/*
 * Carries a debugger session request registering the module with the given MVID, with an optional
 * location that may be null.
 */
using System;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.Debugger.Sessions.Requests
{
  internal class RegisterModuleRequest : IDebuggerSessionRequest
  {
    public Guid Mvid { get; }
    [CanBeNull] public string Location { get; }

    public RegisterModuleRequest(Guid mvid, [CanBeNull] string location)
    {
      Mvid = mvid;
      Location = location;
    }
  }
}
