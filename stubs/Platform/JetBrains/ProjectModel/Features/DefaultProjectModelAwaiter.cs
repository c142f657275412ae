// Stand-in for the vendor platform's DefaultProjectModelAwaiter: waits until the project model
// monitor says the projects are loaded.
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;

namespace JetBrains.ProjectModel.Features
{
  [SolutionComponent]
  public class DefaultProjectModelAwaiter : IProjectModelAwaiter
  {
    private readonly Lifetime myLifetime;
    private readonly IProjectModelMonitor myMonitor;

    public DefaultProjectModelAwaiter(Lifetime lifetime, IProjectModelMonitor monitor)
    {
      myLifetime = lifetime;
      myMonitor = monitor;
    }

    public async Task WaitForProjectModel(CancellationToken ct)
    {
      var ready = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
      using var definition = Lifetime.Define(myLifetime);
      using (ct.Register(() => ready.TrySetCanceled()))
      {
        myMonitor.Ready.WhenTrue(definition.Lifetime, _ => ready.TrySetResult(true));
        await ready.Task.ConfigureAwait(false);
      }
    }

    public Task WaitForProjectModel(IProject project, CancellationToken ct) => WaitForProjectModel(ct);
  }
}
