/*
 * Subclasses the recent-files tracker, passing every dependency through to the base, and changes
 * one thing: it always reports itself as disabled.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.changes;
using JetBrains.Application.CommandProcessing;
using JetBrains.Application.Threading;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.TextControl;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Feature.Services.Navigation.Settings;
using JetBrains.MelbeTra.Features.Navigation.Core.RecentFiles;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.NavigationHandling.Features
{
  [SolutionComponent]
  public class RiderRecentFilesTrackerDisabler : RecentFilesTracker
  {
    /// <summary>
    /// The OnSolutionCloseNotifier parameter is not passed to the base constructor; all other
    /// arguments are passed through in the base's own order.
    /// </summary>
    public RiderRecentFilesTrackerDisabler(Lifetime lifetime, ISolution solution, DocumentManager documentManager,
      ChangeManager changeManager, ICommandProcessor commandProcessor, ITextControlManager textControlManager,
      IShellLocks shellLocks, ProjectModelElementPointerManager pointerManager, IPsiConfiguration configuration,
      OnSolutionCloseNotifier notifier, IEnumerable<IRecentFilesIgnoreProvider> ignoreProviders,
      ISolutionLoadTasksScheduler scheduler,
      NavigationSettings settings)
      : base(lifetime, solution, documentManager, changeManager, commandProcessor, textControlManager, shellLocks, pointerManager, configuration, ignoreProviders, scheduler, settings)
    {
    }

    /// <summary>
    /// Constant false. What the base class skips because of this flag is decided in
    /// RecentFilesTracker, not here.
    /// </summary>
    public override bool IsEnabled => false;
  }
}
