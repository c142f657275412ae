// Stand-in for the vendor platform's IisExpressWorkerConnection: a running IIS Express worker, for as
// long as its process lives, and the protocol model to it.
using JetBrains.Lifetimes;
using JetBrains.Platform.IisExpressHost.Models;

namespace JetBrains.Platform.IisExpressHost
{
  public sealed class IisExpressWorkerConnection
  {
    public IisExpressWorkerConnection(Lifetime lifetime, int processId, IisExpressWorkerModel protocolModel)
    {
      Lifetime = lifetime;
      ProcessId = processId;
      ProtocolModel = protocolModel;
    }

    public Lifetime Lifetime { get; }
    public int ProcessId { get; }
    public IisExpressWorkerModel ProtocolModel { get; }
  }
}
