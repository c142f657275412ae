// Stand-in for the vendor platform's ProtocolConnection: a started external process, connected over
// the protocol, for as long as its lifetime lasts, with the model bound to it.
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;

namespace JetBrains.Platform.RdFramework.ExternalProcess
{
  public class ProtocolConnection<TModel>
  {
    public ProtocolConnection(Lifetime lifetime, TModel protocolModel, IProtocol protocol, StartupOutputWriter startupOutputWriter,
      int processId, ISignal<int> processUnexpectedExited)
    {
      Lifetime = lifetime;
      ProtocolModel = protocolModel;
      Protocol = protocol;
      StartupOutputWriter = startupOutputWriter;
      ProcessId = processId;
      ProcessUnexpectedExited = processUnexpectedExited;
    }

    public Lifetime Lifetime { get; }
    public TModel ProtocolModel { get; }
    public IProtocol Protocol { get; }
    public StartupOutputWriter StartupOutputWriter { get; }
    public int ProcessId { get; }

    /// <summary>Whether the process is still connected over the protocol.</summary>
    public bool IsActive => Protocol.Wire.Connected.Value;

    /// <summary>Fires with the exit code when the process ends before its lifetime does.</summary>
    public ISignal<int> ProcessUnexpectedExited { get; }
  }
}
