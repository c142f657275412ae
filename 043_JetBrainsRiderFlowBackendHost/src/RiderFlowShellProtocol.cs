using System;
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.RdBackend.Common.Features.Settings;

namespace JetBrains.RiderFlow.BackendHost
{
  /// <summary>
  /// The backend's protocol to its frontend: it connects to the port of the command line as a
  /// socket client, and is the server for identities.
  /// </summary>
  [ShellComponent]
  public class RiderFlowShellProtocol : ProtocolComponent
  {
    public RiderFlowShellProtocol(Lifetime lifetime, IRiderSettings settings, ShellRdDispatcher scheduler, IEnumerable<IRdStartUpSerializerRegistrar> registrars)
      : base("RiderFlowProtocol", new Serializers(), new Identities(IdKind.Server), scheduler,
        new SocketWire.Client(lifetime, scheduler, settings.Port ?? throw new InvalidOperationException("Port wasn't specified"), "RiderFlowWire"), lifetime, registrars)
    {
    }

    public override bool? IsBackend => true;
  }
}
