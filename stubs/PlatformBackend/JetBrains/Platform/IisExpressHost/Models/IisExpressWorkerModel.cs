// Stand-in for the vendor platform's protocol model of its IIS Express worker: the worker's process,
// the process of the application it hosts and that application's output.
using JetBrains.Collections.Viewable;

namespace JetBrains.Platform.IisExpressHost.Models
{
  public sealed class IisExpressWorkerModel
  {
    public ISignal<int> WorkerHostProcessId { get; } = new Signal<int>();
    public IViewableProperty<WorkerProcessInfo> LastProcessInfo { get; } = new ViewableProperty<WorkerProcessInfo>(null);
    public ISignal<WorkerProcessOutput> ProcessOutput { get; } = new Signal<WorkerProcessOutput>();
  }
}
