/*
 * Turns a request for a non-incremental build into a queued solution load task of kind Activation,
 * which calls GetOrCreateBuildRequest on the solution builder when it runs. TriggerBuild returns
 * as soon as the task is queued.
 */
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.Features.SolutionBuilders.Prototype;
using JetBrains.ProjectModel.Tasks;


namespace JetBrains.Rider.Backend.Features.SolutionBuilder.ComponentsImpl
{
  [SolutionComponent]
  public class RiderNotIncrementalBuildTriggerer : INotIncrementalBuildTriggerer
  {
    private readonly ISolutionLoadTasksScheduler mySolutionLoadTasksScheduler;
    private readonly ISolutionBuilder myBuilder;

    public RiderNotIncrementalBuildTriggerer(ISolutionLoadTasksScheduler solutionLoadTasksScheduler, ISolutionBuilder builder)
    {
      mySolutionLoadTasksScheduler = solutionLoadTasksScheduler;
      myBuilder = builder;
    }
    public void TriggerBuild()
    {
      mySolutionLoadTasksScheduler.EnqueueTask(new SolutionLoadTask("QueueBuildSolution", SolutionLoadTaskKinds.Activation,
        () => myBuilder.GetOrCreateBuildRequest()));
    }
  }
}
