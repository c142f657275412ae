// Stand-in for the vendor platform's FeaturesStartupMonitor: the solution's features have started
// once its load tasks are done and the code model's caches are idle.
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;

namespace JetBrains.MelbeTra.Feature.Services.Project
{
  [SolutionComponent]
  public class FeaturesStartupMonitor : IFeaturesStartupMonitor
  {
    public FeaturesStartupMonitor(Lifetime lifetime, ISolutionLoadTasksScheduler scheduler, IPsiCachesState cachesState)
    {
      scheduler.EnqueueTask(new SolutionLoadTask(typeof(FeaturesStartupMonitor), "Features startup", SolutionLoadTaskKinds.Done,
        () => cachesState.IsIdle.WhenTrue(lifetime, _ => FullStartupFinished.Value = true)));
    }

    public IViewableProperty<bool> FullStartupFinished { get; } = new ViewableProperty<bool>(false);
  }
}
