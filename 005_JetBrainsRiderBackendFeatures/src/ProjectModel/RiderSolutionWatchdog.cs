/*
 * Extends the solution watchdog so every solution it sees closing is remembered in a weak set,
 * which does not keep them alive. ZombieSolutionCount then reports how many closed solutions are
 * still reachable in memory. Exceptions mode is switched off for this host.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.SolutionWatchdog;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel
{
  [ShellComponent]
  public class RiderSolutionWatchdog : SolutionWatchdog
  {
    private readonly WeakHashSet<ISolution> myZombieSolutions = new WeakHashSet<ISolution>();

    public RiderSolutionWatchdog(Lifetime lifetime,
      [NotNull] ProductConfigurations productConfigurations,
      [NotNull] ISettingsStore settingsStore,
      [NotNull] SolutionsManager solutionsManager, [NotNull] ILogger logger)
      : base(lifetime, productConfigurations, settingsStore, solutionsManager, logger)
    {
    }

    protected override bool ThrowExceptionMode => false;

    protected override void OnCloseSolution(ISolution solution)
    {
      // Recorded before the base close handling runs.
      myZombieSolutions.Add(solution);
      base.OnCloseSolution(solution);
    }

    [PublicAPI]
    public int ZombieSolutionCount
    {
      get
      {
        // Purged before counting so the count covers only solutions still held in the weak set.
        myZombieSolutions.Sweep();
        return myZombieSolutions.Count();
      }
    }
  }
}
