/*
 * Detects Windows Forms files in the solution and rescans them after project model changes, using
 * the async commit service as the trigger. A grouping event collapses bursts of triggers within
 * one second into one commit request. On Windows, a solution load task waits until the PSI caches
 * are idle, requests the first commit and starts listening for project model changes. Each commit
 * runs the scan from BeforeCommit. The scan re-arms the grouping event instead of running while
 * caches are busy or documents are uncommitted, and an interrupted detection re-arms it too.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.changes;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Features.WinForms.Designer.Host;
using JetBrains.MelbeTra.Features.WinForms.Designer.Host.ExternalApi;
using JetBrains.MelbeTra.Features.WinForms.Designer.Host.Toolbox;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.Rider.Backend.Features.Designer.WinForms.Settings;
using JetBrains.Threading;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Designer.WinForms.ProjectModel
{
  [ZoneMarker(typeof(WinFormsDesignerZone))]
  [SolutionComponent] // Rider specific implementation of files finding logic through the tracking project model
  public class WinFormsFilesTracker : IAsyncCommitClient
  {
    public const string FormTypeClass = "System.Windows.Forms.Form";
    public const string UserControlTypeClass = "System.Windows.Forms.UserControl";
    public const string CustomControlTypeClass = "System.ComponentModel.Component";

    /// <summary>
    /// None marks a file that has no designer type; the project view extensions check for this
    /// exact string.
    /// </summary>
    public enum WindowsFormsType
    {
      Form,
      UserControl,
      CustomComponent,
      None,
    }

    private readonly Lifetime myLifetime;
    [NotNull] private readonly IShellLocks myLocks;

    /// <summary>
    /// Debounces scan triggers: every Fire within the one-second window ends in a single
    /// RequestCommit.
    /// </summary>
    [NotNull] private readonly GroupingEvent myProjectUpdatedEvent;
    [NotNull] private readonly ISolution mySolution;
    [NotNull] private readonly ProjectModelViewHost myProjectModelViewHost;
    [NotNull] private readonly ExternalDesignerToolboxController myToolboxController;
    [NotNull] private readonly ChangeManager myChangeManager;
    [NotNull] private readonly WinFormsComponentStorage myStorage;
    [NotNull] private readonly WinFormsDesignerSettings myWinFormsDesignerSettings;
    [NotNull] private readonly IPsiServices myPsiServices;

    public WinFormsFilesTracker(
      Lifetime lifetime,
      [NotNull] IShellLocks locks,
      [NotNull] IPsiCachesState psiCachesState,
      [NotNull] ISolution solution,
      [NotNull] ISolutionLoadTasksScheduler solutionLoadTasksScheduler,
      [NotNull] ProjectModelViewHost projectModelViewHost,
      [NotNull] ISymbolCache symbolCache,
      [NotNull] AsyncCommitService asyncCommitService,
      [NotNull] ExternalDesignerToolboxController toolboxController,
      [NotNull] ChangeManager changeManager,
      [NotNull] WinFormsComponentStorage storage,
      [NotNull] ISettingsStore settingsStore)
    {
      myLifetime = lifetime;
      myLocks = locks;
      mySolution = solution;
      myProjectModelViewHost = projectModelViewHost;
      myToolboxController = toolboxController;
      myChangeManager = changeManager;
      myStorage = storage;
      myWinFormsDesignerSettings =
        settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide).GetKey<WinFormsDesignerSettings>(SettingsOptimization.OptimizeDefault);
      myPsiServices = solution.GetPsiServices();
      // The handler only requests a commit; the scan itself runs later through BeforeCommit.
      myProjectUpdatedEvent = locks.CreateGroupingEvent(lifetime, "WinFormsFilesTracker", TimeSpan.FromSeconds(1),
        () => { asyncCommitService.RequestCommit(this); });
      // Off Windows, no initial scan is scheduled and project model changes are never tracked, so
      // no scan is started.
      if (!PlatformUtil.IsRunningUnderWindows)
        return;
      var initialFilesFindingTask = new SolutionLoadTask("Initial Windows Forms files detection",
        SolutionLoadTaskKinds.PrepareFiles,
        () =>
        {
          // WhenTrueOnce runs the callback a single time, the first time the caches become idle
          // within the lifetime.
          psiCachesState.IsIdle.WhenTrueOnce(lifetime, () =>
          {
            asyncCommitService.RequestCommit(this);
            // Tracking starts only after the first commit request, so changes made before the
            // caches settle are covered by that initial scan.
            TrackProjectModelUpdates();
          });
        });
      solutionLoadTasksScheduler.EnqueueTask(initialFilesFindingTask);
    }

    private void TrackProjectModelUpdates()
    {
      myChangeManager.Changed2.Advise(myLifetime, changeArgs =>
      {
        // Only project model changes count; other change kinds from the change manager are
        // ignored.
        if (changeArgs.ChangeMap.GetChanges<ProjectModelChange>().IsEmpty())
          return;
        myProjectUpdatedEvent.Incoming.Fire();
      });
    }

    public Action BeforeCommit()
    {
      return InitialFillWinFormsFilesData;
    }

    private void InitialFillWinFormsFilesData()
    {
      // Scanning needs idle caches and committed documents; otherwise the grouping event retries
      // after the one-second delay.
      if (!this.myPsiServices.CachesState.IsIdle.Value || !myPsiServices.Files.AllDocumentsAreCommitted)
      {
        myProjectUpdatedEvent.FireIncoming();
        return;
      }

      // The activity reports interruption through OnInterrupt, which schedules another attempt the
      // same way.
      var findingActivity = new WinFormsFilesDetectionActivity(myLifetime, mySolution, myProjectModelViewHost, myStorage,
        myLocks,
        OnInterrupt,
        OnWinFormsElementFound);
      findingActivity.DoStart();
    }


    public void OnInterrupt()
    {
      myProjectUpdatedEvent.FireIncoming();
    }

    private void OnWinFormsElementFound()
    {
    }
  }
}
