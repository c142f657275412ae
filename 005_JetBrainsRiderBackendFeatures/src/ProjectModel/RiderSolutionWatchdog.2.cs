/*
 * Extends the base solution watchdog by keeping weak references to each solution passed to
 * OnCloseSolution. This lets callers count closed solutions that have not yet been garbage
 * collected.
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
			[NotNull] SolutionsManager solutionsManager,
			[NotNull] ILogger logger)
			: base(lifetime, productConfigurations, settingsStore, solutionsManager, logger)
		{
		}
		
		protected override bool ThrowExceptionMode => false;

		protected override void OnCloseSolution(ISolution solution)
		{
			// Recorded before the base handling runs, and held weakly so that tracking does not
			// keep the closed solution alive.
			myZombieSolutions.Add(solution);
			base.OnCloseSolution(solution);
		}

		[PublicAPI]
		public int ZombieSolutionCount
		{
			get
			{
				// Sweep drops entries whose targets were collected, so the count covers only
				// closed solutions still in memory.
				myZombieSolutions.Sweep();
				return myZombieSolutions.Count();
			}
		}
	}
}
