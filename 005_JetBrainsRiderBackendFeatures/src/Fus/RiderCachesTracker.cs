/*
 * Times cache processing by watching the PSI caches' idle flag. Going from idle to busy starts a
 * "Cache.Processing" solution activity, and returning to idle finishes it.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Fus;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.Fus
{
  [SolutionComponent]
  public class RiderCachesTracker
  {
    [NotNull] private readonly RiderFusHost myFusHost;
    [CanBeNull] private ISolutionActivity myCachesActivity;

    public RiderCachesTracker(Lifetime lifetime, ISolution solution, RiderFusHost fusHost)
    {
      myFusHost = fusHost;
      solution.GetPsiServices().CachesState.IsIdle.Change.Advise(lifetime, HandleCacheStateChange);
    }

    private void HandleCacheStateChange(DataFlow.PropertyChangedEventArgs<bool> args)
    {
      // A change that lacks an old or a new value is ignored, so no activity is started from it.
      if (!args.HasOld || !args.HasNew)
        return;

      if (args.Old && !args.New)
        myCachesActivity = myFusHost.StartSolutionActivity("Cache.Processing");

      // FinishWhen with one second means that a busy period shorter than one second is never
      // reported.
      if (!args.Old && args.New)
        myCachesActivity?.FinishWhen(TimeSpan.FromSeconds(1));
    }
  }
}
