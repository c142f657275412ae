/*
 * Keeps one registered Xcode project sync and pulls changes from Xcode into the solution, either
 * on request or when the application becomes active again. Register and TerminateCurrent set or
 * clear the current sync on the main thread, and Update does nothing without one. Update clears
 * the shared ready flag, shows a non-cancelable background progress task, asks the Xcode
 * integration to save, and then imports changes under a read lock inside the save callback. Ending
 * the per-update lifetime sets the flag back to true, whether the import succeeds, returns early
 * or throws.
 */
using System.Diagnostics;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Components;
using JetBrains.Application.UI.Progress;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress;
using JetBrains.Rd.Base;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Backend.Features.Debugger;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode
{
  [SolutionComponent]
  public class XCodeProjectUpdater
  {
    private readonly Lifetime myLifetime;
    private readonly IShellLocks myLocks;
    private readonly BackgroundProgressManager myBackgroundProgressManager;
    private readonly XCodeIntegration myXCodeIntegration;
    private readonly XCodeOutput myOutput;
    /// <summary>
    /// Protocol property that is false while an update runs, so overlapping updates are refused.
    /// </summary>
    private readonly IViewableProperty<bool> myIsReady;
    private readonly IViewableProperty<bool> myIsXCodeLessMode;

    [CanBeNull]
    private XCodeProjectSync myCurrentProject;

    public XCodeProjectUpdater(Lifetime lifetime, IShellLocks locks, ISolution solution,
      IIsApplicationActiveState applicationState, BackgroundProgressManager backgroundProgressManager,
      XCodeIntegration xCodeIntegration, XCodeOutput output,
      RiderDebuggerSessionsHost sessionsHost)
    {
      myLifetime = lifetime;
      myLocks = locks;
      myBackgroundProgressManager = backgroundProgressManager;
      myXCodeIntegration = xCodeIntegration;
      myOutput = output;
      var model = solution.GetProtocolSolution().GetXamarinFeaturesModel().XCodeModel;
      myIsReady = model.IsReady;
      
      // Starts as true so that the first Update can proceed.
      myIsReady.Set(true);
      
      myIsXCodeLessMode = model.IsXCodeLessMode;
      
      //UpdateFromXCode when we click back to Rider (we can have stale data)
      applicationState.IsApplicationActive.Change.Advise(lifetime, (isActive) =>
      {
        if (myCurrentProject == null)
          return;

        // Only a change to active triggers a sync; going inactive, or a change with no new value,
        // is ignored.
        if (!isActive.HasNew || !isActive.New)
          return;

        // While any debug session is active, the sync is skipped and only a message is written to
        // the output.
        if (sessionsHost.HasActiveDebugSessions())
        {
          myOutput.System(Strings.UpdateFromXCodeWasSkippedApplication_Caption);
        }
        else
        {
          Update();
        }
      });
    }

    [CanBeNull]
    public IProject GetCurrentProject()
    {
      return myCurrentProject?.Project;
    }

    [CanBeNull]
    public TargetFrameworkId GetCurrentTargetFramework()
    {
      return myCurrentProject?.TargetFramework;
    }

    public void TerminateCurrent()
    {
      myLocks.AssertMainThread();
      myCurrentProject = null;
    }

    public void Register([NotNull] XCodeProjectSync sync)
    {
      myLocks.AssertMainThread();
      myCurrentProject = sync;
    }

    public void Update()
    {
      myLocks.AssertMainThread();
      if (myCurrentProject == null)
        return;

      // A call made while an update is already running returns at once and does not queue a second
      // update.
      if (!myIsReady.Value)
        return;

      myIsReady.Set(false);
      myOutput.Operation(Strings.SyncChangesFromXcodeProject_Caption);
      var watcher = Stopwatch.StartNew();

      // Child of the component lifetime. Terminating it in the finally block, or ending the
      // component lifetime, removes the progress task and restores the ready flag.
      var lifetimeDef = Lifetime.Define(myLifetime);
      var updateProgressLifetime = lifetimeDef.Lifetime;
      updateProgressLifetime.OnTermination(() => { myIsReady.Set(true); });
      
      var progressIndicator = new ProgressIndicator(updateProgressLifetime);
      progressIndicator.Name.SetValue(Strings.SavingAllDocumentsInXcode_Text);
      var progress = BackgroundProgressBuilder.FromProgressIndicator(progressIndicator)
        .WithTitle(Strings.ImportChangesFromXcodeInto__Caption.Format(myCurrentProject.Project.Name.NON_LOCALIZABLE()))
        .AsNonCancelable().Build();
      myBackgroundProgressManager.AddNewTask(updateProgressLifetime, progress);

      myXCodeIntegration.SaveXCodeProject(() =>
      {
        myLocks.AssertMainThread();
        try
        {
          // Read again because the current sync may have been cleared before Xcode finished
          // saving. A null context ends the update, and the finally block still resets the flag.
          var context = myCurrentProject?.CreateContext();
          if (context == null)
            return;

          var session = new XCodeSyncSessionImpl();
          using (myLocks.UsingReadLock())
          {
            if (!context.Project.IsValid())
              return;

            progressIndicator.Name.SetValue(Strings.AnalyzingChanges_Text);
            myCurrentProject.ImportFromXCode(session);
            session.Run(context, progressIndicator);
          }

          // Outside Xcode-less mode, a closed Xcode clears the current project. Later focus
          // changes and Update calls then do nothing until Register is called again.
          if (!myIsXCodeLessMode.HasTrueValue() && !myXCodeIntegration.IsXCodeRunning())
          {
            context.Output.System(Strings.XcodeWasClosedStopSyncing_Caption);
            myCurrentProject = null;
          }

          // The elapsed time also covers the wait for Xcode to save.
          myOutput.System(Strings.SyncFinished_Sec_Caption.Format(watcher.Elapsed.TotalSeconds.ToString().NON_LOCALIZABLE()));
        }
        finally
        {
          lifetimeDef.Terminate();
        }
      });
    }
  }
}
