// Stand-in for the vendor platform's UnitTestingInitializationAwaiter: the runner is ready once the solution has loaded.
using System.Threading.Tasks;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;

namespace JetBrains.MelbeTra.UnitTestFramework.Initialization
{
  [SolutionComponent]
  public class UnitTestingInitializationAwaiter : IUnitTestingInitializationAwaiter
  {
    private readonly TaskCompletionSource<bool> myReady = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

    public UnitTestingInitializationAwaiter(ISolutionLoadTasksScheduler scheduler) =>
      scheduler.EnqueueTask(new SolutionLoadTask(nameof(UnitTestingInitializationAwaiter), SolutionLoadTaskKinds.Done, () => myReady.TrySetResult(true)));

    public Task WhenReady => myReady.Task;
  }
}
