using System.Threading.Tasks;
using JetBrains.Application.Threading;
using JetBrains.DotTrace.Api.Home;

namespace JetBrains.DPA.Ide.Core.DpaSolutionScope
{
  /// <summary>
  /// The performance profiler's APIs where the profiler is not installed: the viewer shows the user
  /// that it is unavailable (see DotTraceViewerApiStub), and attaching the profiler gives no session.
  /// </summary>
  public class DotTraceApiStub : DotTraceViewerApiStub, IDotTraceHomeApi
  {
    public DotTraceApiStub(INotificationsPublisher notificationsPublisher, IThreading threading) : base(notificationsPublisher, threading)
    {
    }

    public Task<IDotTraceProfileControllerApi> Attach(int pidValue, AttachMode mode, bool collectDataFromStart) =>
      Task.FromResult<IDotTraceProfileControllerApi>(null);
  }
}
