/*
 * Lets callers asynchronously wait until the project model monitor reports the model ready, or
 * until their cancellation token fires. A per-call nested lifetime bounds the readiness
 * subscription, so it is removed as soon as the wait finishes either way. The per-project overload
 * ignores its project and waits for the whole model.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;

namespace JetBrains.Rider.Backend.Features.ProjectModel
{
  [SolutionComponent]
  internal class RiderProjectModelAwaiter : IProjectModelAwaiter, IHideImplementation<DefaultProjectModelAwaiter>
  {
    private readonly Lifetime myLifetime;
    [NotNull] private readonly IProjectModelMonitor myProjectModelMonitor;

    public RiderProjectModelAwaiter(Lifetime lifetime, [NotNull] IProjectModelMonitor projectModelMonitor)
    {
      myLifetime = lifetime;
      myProjectModelMonitor = projectModelMonitor;
    }

    public async Task WaitForProjectModel(CancellationToken ct)
    {
      // Readiness and cancellation race to complete this source; the Try* calls make the later one
      // a no-op.
      var tcs = new TaskCompletionSource<int>();
      // Nested under the component lifetime; disposing it at the end of the block drops the
      // WhenTrue subscription.
      using (var ltd = Lifetime.Define(myLifetime))
      using (ct.Register(() => tcs.TrySetCanceled()))
      {
        myProjectModelMonitor.Ready.WhenTrue(ltd.Lifetime, _ => tcs.TrySetResult(1));
        await tcs.Task.ConfigureAwait(false);
      }
    }

    /// <summary>
    /// The project argument is not used; readiness is tracked for the solution's model as a whole.
    /// </summary>
    public Task WaitForProjectModel(IProject project, CancellationToken ct)
    {
      return WaitForProjectModel(ct);
    }
  }
}
