// Stand-in for the vendor platform's MsBuildConnection: a running MSBuild worker and the protocol
// model to it.
using JetBrains.Platform.MsBuildHost.Models;

namespace JetBrains.Platform.MsBuildHost
{
  public sealed class MsBuildConnection
  {
    public MsBuildConnection(MsBuildHostModel protocolModel) { ProtocolModel = protocolModel; }

    public MsBuildHostModel ProtocolModel { get; }
  }
}
