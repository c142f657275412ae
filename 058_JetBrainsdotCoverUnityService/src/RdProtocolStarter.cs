/*
 * Starts the Rd server side of the service. It opens a server socket wire, builds a protocol over
 * it with server-kind identities and the given scheduler, and returns a model bound to that
 * protocol. The listening port is passed back through an out parameter so that the caller can
 * publish it.
 */
using System.Net;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.dotCover.UnityService.RdModel.Host;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using static JetBrains.Rd.Impl.SocketWire;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.dotCover.UnityService
{
  internal static class RdProtocolStarter
  {
    /// <summary>
    /// Used both as the wire id and as the protocol name.
    /// </summary>
    private const string RdProtocolId = "DotCoverUnityService";

    [NotNull]
    public static DotCoverUnityServiceModel StartService([NotNull] Lifetime lifetime,
                                                         [NotNull] IScheduler scheduler,
                                                         out int port)
    {
      ourLogger.Info("Creating SocketWire...");
      // The cast selects the Server constructor overload that takes an endpoint; the actual
      // listening port is read back from the wire afterwards.
      var wire = new Server(lifetime, scheduler, (IPEndPoint) null, RdProtocolId);
      port = wire.Port;
      ourLogger.Info("Creating protocol...");
      var rdProtocol = new Protocol(
        RdProtocolId,
        new Serializers(),
        new Identities(IdKind.Server),
        scheduler,
        wire,
        lifetime);
      ourLogger.Info("Creating unity service model...");
      return new DotCoverUnityServiceModel(lifetime, rdProtocol);
    }

    [NotNull] private static readonly ILogger ourLogger = Logger.GetLogger("RdProtocolStarter");
  }
}
