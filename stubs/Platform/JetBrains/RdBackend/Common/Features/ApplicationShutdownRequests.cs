// Stand-in for the vendor platform's ApplicationShutdownRequests: tells whoever listens that the
// application is asked to shut down.
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Application.Parts;

namespace JetBrains.RdBackend.Common.Features
{
  [ShellComponent]
  public class ApplicationShutdownRequests
  {
    public ISignal<Unit> Requested { get; } = new Signal<Unit>();
    public bool IsShutdownRequested { get; private set; }

    public void ShutdownRequested()
    {
      IsShutdownRequested = true;
      Requested.Fire(Unit.Instance);
    }
  }
}
