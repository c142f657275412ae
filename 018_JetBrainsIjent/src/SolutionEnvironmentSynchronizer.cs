/*
 * Holds back solution loading for a non-local solution context until the remote side reports that
 * environment as ready. A preparing-stage barrier is placed on the load-task scheduler under a
 * nested lifetime, and its cookie is disposed when that lifetime ends. That happens either when
 * ReadyEnvironments reports the solution's ContextId as added or when the outer lifetime
 * terminates.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Ijent;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
[ZoneMarker(typeof(IProjectModelZone))]
public class SolutionEnvironmentSynchronizer
{
  public SolutionEnvironmentSynchronizer(Lifetime lifetime,
    [NotNull] ISolutionLoadTasksScheduler scheduler,
    [NotNull] InteractionContextModel model)
  {
    // Local solutions need no barrier, so nothing is subscribed.
    if (InteractionContext.SolutionContext.IsLocal()) return;

    var synchronizationLifetimeDefinition = lifetime.CreateNested();
    var synchronizationLifetime = synchronizationLifetimeDefinition.Lifetime;

    synchronizationLifetime.TryBracket(() => CreateBarrier(scheduler),
      cookie => cookie.Dispose());

    model.ReadyEnvironments.AdviseOn(synchronizationLifetime, SynchronousScheduler.Instance,
      setEvent =>
      {
        // Removals and the ids of other contexts are ignored.
        if (setEvent.Kind != AddRemove.Add ||
            setEvent.Value != InteractionContext.SolutionContext.ContextId) return;
        synchronizationLifetimeDefinition.Terminate();
      });
  }

  private ISolutionLoadTasksBarrierCookie CreateBarrier([NotNull] ISolutionLoadTasksScheduler scheduler) =>
    scheduler.SetTasksBarrier(GetType(), SolutionLoadTaskKinds.Preparing,
      "Waiting for " + InteractionContext.SolutionContext.ContextId + " environment to be ready...");
}
