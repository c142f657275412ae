// Stand-in for the vendor platform's MsBuildConnection: a running MSBuild worker and the protocol
// model to it; work with the model runs on the calling thread, and the signal tells of the worker's
// unexpected exit (with its exit code).
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Platform.MsBuildHost.Models;

namespace JetBrains.Platform.MsBuildHost
{
  public sealed class MsBuildConnection
  {
    public MsBuildConnection(MsBuildHostModel protocolModel) { ProtocolModel = protocolModel; }

    public MsBuildHostModel ProtocolModel { get; }

    public ISignal<int> ProcessUnexpectedExited { get; } = new Signal<int>();

    public void Execute(Action action) => action();
  }
}
