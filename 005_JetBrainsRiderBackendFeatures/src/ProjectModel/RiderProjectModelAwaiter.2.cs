/*
 * Waits asynchronously until the project model monitor reports ready, or until the caller's token
 * is cancelled. A task completion source turns the reactive Ready property into an awaitable task.
 * A nested lifetime scoped to one call removes the Ready subscription once the wait ends, and the
 * token registration is disposed the same way. The per-project overload ignores the project and
 * waits for the whole model.
 */
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features;
using JetBrains.ProjectModel.MetadataAccess;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.ProjectModel.SolutionWatchdog;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.Helpers;
using JetBrains.Rider.Backend.Features.WindowActivation;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.ProjectModel
{
  [SolutionComponent]
  internal class RiderProjectModelAwaiter : IProjectModelAwaiter, IHideImplementation<DefaultProjectModelAwaiter>
  {
    private readonly Lifetime myLifetime;
    [NotNull]
    private readonly IProjectModelMonitor myProjectModelMonitor;

    public RiderProjectModelAwaiter(Lifetime lifetime, [NotNull] IProjectModelMonitor projectModelMonitor)
    {
      myLifetime = lifetime;
      myProjectModelMonitor = projectModelMonitor;
    }

    public async Task WaitForProjectModel(CancellationToken ct)
    {
      var tcs = new TaskCompletionSource<int>();
      // Disposing this definition terminates the nested lifetime, which drops the WhenTrue handler
      // so that finished waits leave no subscriptions behind.
      using (var ltd = Lifetime.Define(myLifetime))
      {
        using (ct.Register(() => tcs.TrySetCanceled())) // fire continuation, so 'await WaitForProjectModel' stop waiting
        {
          myProjectModelMonitor.Ready.WhenTrue(ltd.Lifetime, _ => tcs.TrySetResult(1));
          // Cancellation completes the task as cancelled, so this await throws instead of
          // returning; ConfigureAwait(false) lets the continuation run without the captured
          // context.
          await tcs.Task.ConfigureAwait(false);
        }
      }
    }
    
    public Task WaitForProjectModel(IProject project, CancellationToken ct) => WaitForProjectModel(ct);
  }
}
