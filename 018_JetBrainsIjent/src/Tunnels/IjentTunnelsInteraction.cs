/*
 * Opens port-forwarding tunnels through the remote interaction model and ties each tunnel's
 * shutdown to a caller-supplied lifetime. Each start method tags its arguments with the current
 * interaction context id, blocks on an interruptible synchronous call, registers a stop for the
 * returned tunnel id, and hands back the port the tunnel reports.
 */
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Tunnels;

namespace JetBrains.Ijent.Tunnels;

internal class IjentTunnelsInteraction : ITunnelsInteraction
{
  private InteractionContextModel myModel;
  private IInteractionContext myInteractionContext;

  public IjentTunnelsInteraction([NotNull] InteractionContextModel model, [NotNull] IInteractionContext context)
  {
    myModel = model;
    myInteractionContext = context;
  }

  public int StartRemotePortForwarding(Lifetime lifetime, ushort localPort, ushort? remotePort)
  {
    var startArgs = new RdRemotePortForwardingArgs(localPort, remotePort, myInteractionContext.ContextId);
    var tunnel = myModel.BeginRemotePortForwarding.SyncInterruptible(startArgs);
    // The stop is registered only after the synchronous call returns, so a call that throws leaves
    // nothing to stop; once the lifetime ends, StopTunnel receives the id captured here.
    lifetime.OnTermination(() => { myModel.StopTunnel(tunnel.Id); });
    return tunnel.Port;
  }

  public int StartLocalPortForwarding(Lifetime lifetime, ushort? localPort, ushort remotePort)
  {
    var startArgs = new RdLocalPortForwardingArgs(localPort, remotePort, myInteractionContext.ContextId);
    var tunnel = myModel.BeginLocalPortForwarding.SyncInterruptible(startArgs);
    lifetime.OnTermination(() => { myModel.StopTunnel(tunnel.Id); });
    return tunnel.Port;
  }
}
