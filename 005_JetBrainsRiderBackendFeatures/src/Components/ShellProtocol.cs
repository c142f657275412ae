/*
 * Creates the shell's main protocol, which has server identities and connects out as a socket
 * client to the port given in settings. The first constructor builds the wire and the serializers
 * and chains to the second constructor. The second passes everything to the base under the fixed
 * name "MainProtocol".
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.RdBackend.Common.Features.Settings;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Components
{
  [ShellComponent]
  public class ShellProtocol : ProtocolComponent
  {
    public ShellProtocol(Lifetime lifetime,
      ILogger logger,
      IRiderSettings settings,
      ShellRdDispatcher scheduler,
      Optional<ITypesRegistrar> typesCatalog, 
      IEnumerable<IRdStartUpSerializerRegistrar> registrars) : this(scheduler, CreateWire(lifetime, scheduler, logger, settings), new Serializers(TaskScheduler.Default, typesCatalog.CanBeNull), lifetime, registrars)
    {
    }

    public ShellProtocol(IScheduler scheduler, IWire wire, ISerializers serializers, Lifetime lifetime, IEnumerable<IRdStartUpSerializerRegistrar> registrars) : base("MainProtocol",
      serializers,
      new Identities(IdKind.Server),
      scheduler,
      wire,
      lifetime, 
      registrars)
    {
    }

    /// <summary>
    /// Marks this endpoint as the backend side of the protocol.
    /// </summary>
    public override bool? IsBackend => true;

    /// <summary>
    /// Throws InvalidOperationException when no port is configured, which makes the constructor,
    /// and so component creation, fail.
    /// </summary>
    private static IWire CreateWire(Lifetime lifetime, IScheduler scheduler, ILogger logger, IRiderSettings settings)
    {
      var port = settings.Port;
      if (port == null) throw new InvalidOperationException("Port wasn't specified");

      return new SocketWire.Client(lifetime, scheduler, port.Value, "MainWire");
    }
  }
}
