/*
 * Keeps the daemon disabled while a solution loads for the first time and lifts that block once
 * full startup finishes. A persistent solution-cache key remembers across sessions that the first
 * load has completed. Both GetDaemonDisableResult overloads read the same StartupSuppress flag,
 * which only the constructor and its startup handler change.
 */
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Caches;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Daemon
{
  /* Saves flag that nuget was restored to the solution's persistent cache
     Suppress analysis at solution loading
     Unsuppress analysis after solution startup finished
  */
  [SolutionComponent]
  public class RiderFirstLoadDaemonSuppressor : IDaemonAutoDisableStrategy
  {
    /// <summary>
    /// Only whether this key exists in PersistentProperties is checked. The stored "true" value is
    /// never read back.
    /// </summary>
    private const string Key = "NugetRestoredVeryFirstTime";

    public readonly IProperty<bool> StartupSuppress = new Property<bool>("StartupSuppress");

    public RiderFirstLoadDaemonSuppressor(Lifetime lifetime, ISolution solution, [NotNull] SolutionCaches solutionCaches,
      [NotNull] SolutionModel solutionModel, ILogger logger)
    {
      // This is true only when no earlier session stored the key, so suppression applies on the
      // first load alone.
      StartupSuppress.Value = !solutionCaches.PersistentProperties.ContainsKey(Key);
      // When the key already exists, no subscription is made and suppression stays off for the
      // whole lifetime.
      if (!StartupSuppress.Value)
        return;

      logger.Verbose("StartupSuppress = true");
      solutionModel.GetCurrentSolution().SolutionLifecycle.FullStartupFinished.Advise(lifetime, (RdStartupResult _) =>
      {
        // This guard makes any later firing of the startup event do nothing once suppression has
        // been lifted.
        if (!StartupSuppress.Value)
          return;

        solutionCaches.PersistentProperties[Key] = "true";
        StartupSuppress.Value = false;
        logger.Verbose("StartupSuppress = false");
        // Invalidating the daemon lets files that were skipped during suppression be analysed now.
        solution.GetComponent<IDaemon>().Invalidate("RiderFirstLoadDaemonSuppressor".NON_LOCALIZABLE());
      });
    }

    public DaemonDisableResult? GetDaemonDisableResult(IProjectFile file)
    {
      // Returning null, as in the branch below, means this strategy does not disable analysis for
      // the file.
      if (StartupSuppress.Value)
        return new DaemonDisableResult(Strings.WaitingForTheFirstSolutionLoad_Text, true);
      return null;
    }

    public DaemonDisableResult? GetDaemonDisableResult(IPsiSourceFile file)
    {
      if (StartupSuppress.Value)
        return new DaemonDisableResult(Strings.WaitingForTheFirstSolutionLoad_Text, true);
      return null;
    }
  }
}
