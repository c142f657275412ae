/*
 * Wraps the protocol connection to the dotTrace SDK daemon process. The constructor passes the
 * lifetime, model, protocol, startup output writer, process id and unexpected-exit signal straight
 * to the base ProtocolConnection.
 */
using JetBrains.dotTrace.SdkDaemon.Protocol;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.ExternalProcess;
using JetBrains.Rd;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI.Daemon
{
  public sealed class DotTraceSdkDaemonConnection : ProtocolConnection<DotTraceSdkDaemonModel>
  {
    public DotTraceSdkDaemonConnection(
      Lifetime lifetime,
      DotTraceSdkDaemonModel protocolModel,
      IProtocol protocol,
      StartupOutputWriter startupOutputWriter,
      int processId,
      ISignal<int> processUnexpectedExited)
      : base(lifetime, protocolModel, protocol, startupOutputWriter, processId, processUnexpectedExited)
    {
    }

    /// <summary>
    /// True only while the connection's lifetime is alive and the base connection is active; either
    /// one ending makes it false.
    /// </summary>
    public bool IsAlive => Lifetime.IsAlive && IsActive;
  }
}
