/*
 * Connects the solution-wide analysis engine to a protocol model. The enabled, paused,
 * warnings-mode and resource-utilization settings are mirrored into myModel.State, and requests
 * coming back from the protocol are written into settings. Changes in the HighlightingResultsMap
 * and the configuration feed two grouping events. The slower one rebuilds the status indicator
 * through UpdateIndicatorState, and the faster one rebuilds the per-file entries in
 * myModel.FileErrors through UpdateFileList. Each file entry owns a lifetime in
 * myModelFileLifetimes, which scopes its ignore, navigation and update-request handlers until the
 * file leaves the list. The analysis engine drives the indicator through the overridden callbacks
 * (ShowLoadingProgress, StartAnalyzingChanges, AnalyzingFile, AnalyzingFilesCompleted), and model
 * writes are either asserted to be on the main thread or queued there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using JetBrains.Application.DataContext;
using JetBrains.Application.I18n;
using JetBrains.Application.Icons.EffectsOnIcons;
using JetBrains.Application.Parts;
using JetBrains.Application.Progress;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Calculated.Extensions;
using JetBrains.Application.Settings.Calculated.Interface;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Icons.ComposedIcons;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Application.UI.Progress;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Extension;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Interfaces;
using JetBrains.ProjectModel.MSBuild;
using JetBrains.ProjectModel.Settings.Store;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.Inspections;
using JetBrains.Rider.Backend.Features.NavigationHandling;
using JetBrains.Rider.Backend.Features.ProjectModel;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Daemon;
using JetBrains.MelbeTra.Daemon.Impl;
using JetBrains.MelbeTra.Daemon.Impl.NextPrevActions;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis.Indicator;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis.IssuesSerializer;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis.NextPrevActions;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis.UI;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.NavigationExtensions;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Pointers;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Threading;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Extension;
using JetBrains.Util.Logging;
using JetBrains.Util.Special;
using Severity = JetBrains.MelbeTra.Feature.Services.Daemon.Severity;

namespace JetBrains.Rider.Backend.Features.SolutionAnalysis
{
  /// <summary>
  /// Solution component that owns the protocol-facing side of solution analysis: it publishes
  /// state, per-file issue lists and indicator icons, and answers protocol actions such as
  /// reanalysis, next/previous error, ignore and report copying.
  /// </summary>
  [SolutionMultiThreadInitComponent]
  public class SolutionAnalysisHost : SolutionAnalysisIndicatorDefault
  {
    private static readonly TextStyle BOLD_TEXT_STYLE = new TextStyle(JetFontStyles.Bold);

    private readonly ISolution mySolution;
    private readonly ILogger myLogger;
    private readonly DataContexts myDataContexts;
    private readonly Lifetime myLifetime;
    private readonly SolutionAnalysisConfiguration mySweaConfiguration;
    /// <summary>
    /// Starts true, so an enabled, unpaused, loaded analysis shows ANALYZING_CHANGES until
    /// AnalyzingFile or AnalyzingFilesCompleted clears it; StartAnalyzingChanges sets it again.
    /// </summary>
    private bool myAnalyzingChanges = true;
    /// <summary>
    /// Cleared by ShowLoadingProgress, StartAnalyzingChanges and AnalyzingFile; when it is set and
    /// caches are loaded, UpdateIndicatorState adds the INTERRUPTED flag to the indicator state.
    /// </summary>
    private bool myInterrupted;

    private readonly DaemonEnablePolicy myEnablePolicy;
    private readonly HighlightingResultsMap myIssues;
    private readonly IShellLocks myLocks;
    private readonly GroupingEvent myGroupingEventIndicator;
    private readonly GroupingEvent myGroupingEventFileList;
    private readonly SolutionAnalysisModel myModel;
    private readonly PsiProjectFileTypeCoordinator myPsiProjectFileTypeCoordinator;
    private readonly IconHost myIconHost;
    private readonly ProjectModelViewHost myProjectModelHost;
    private readonly RiderInspectionHost myInspectionHost;
    /// <summary>
    /// Non-null only from ShowLoadingProgress until its IsRunning property drops from true to
    /// false; UpdateIndicatorState uses its presence to choose CACHE_LOAD_IN_PROGRESS (with a
    /// fraction) over CACHE_LOAD_WAITING.
    /// </summary>
    private ProgressIndicator? myLoadingProgress;
    /// <summary>
    /// PausedByUser value remembered when power save forced a pause, so it can be put back when
    /// power save ends.
    /// </summary>
    private bool myWasPausedBeforePowerSave;
    /// <summary>
    /// True while a power-save pause is pending restoration; an explicit pause request from the
    /// protocol clears it so the user's choice is not overwritten later.
    /// </summary>
    private bool myRestorePauseAfterPowerSave;
    private readonly UITaskExecutorSwitchingImplementation myTaskExecutorProvider;
    private readonly SolutionAnalysisCounterUsageCollector mySolutionAnalysisCounterUsageCollector;
    /// <summary>
    /// One lifetime per key of myModel.FileErrors, created in AddFileToModel and terminated and
    /// removed in UpdateFileList; the entry's handlers live exactly as long as it.
    /// </summary>
    private readonly IDictionary<SolutionAnalysisIdWithContext, LifetimeDefinition> myModelFileLifetimes;
    /// <summary>
    /// Child of the component lifetime that holds the "Solution is loading" pause; terminating it
    /// when startup finishes releases that pause.
    /// </summary>
    private readonly LifetimeDefinition mySolutionLoadLifetimeDefinition;
    private readonly ISolutionAnalysisIssueClassifier[] myIssueClassifiers;
    /// <summary>
    /// One-shot guard so SendFusData is queued only on the first time isReady turns true.
    /// </summary>
    private volatile bool myHasAlreadySentSweaFinished;
    /// <summary>
    /// One-shot guard for the start notification; it is checked before queueing and re-checked
    /// inside the queued action, so repeated StartAnalyzingChanges calls run the body once.
    /// </summary>
    private volatile bool myHasAlreadySentSweaStarted;
    /// <summary>
    /// Icons last pushed in IssuesState, already transformed for the protocol by myIconHost.
    /// </summary>
    private List<IconModel> myCurrentIcons;
    /// <summary>
    /// Tooltip sent with every IssuesState; set while loading caches or analyzing files and reset
    /// to null by AnalyzingFilesCompleted.
    /// </summary>
    private string? myCurrentIconTooltip;
    /// <summary>
    /// Created when analysis first starts, fed enabled and paused changes from the handlers below,
    /// then consumed and cleared by SendFusData.
    /// </summary>
    private SolutionAnalysisSuspendTimeTracker myTracker;
    /// <summary>
    /// Protocol-side view of resource utilization, derived from two settings by the binding in the
    /// constructor and fed into every SolutionAnalysisState.
    /// </summary>
    private IProperty<ResourcesUtilizationMode> ResourceUtilizationMode { get; } = new Property<ResourcesUtilizationMode>("ResourceUtilizationMode");

    /// <summary>
    /// Wires everything at construction: settings to protocol state, protocol signals back to
    /// settings, issue-map changes to the grouping events, and per-file change handling. HostReady
    /// is set only after all subscriptions are in place.
    /// </summary>
    public SolutionAnalysisHost(Lifetime lifetime, ISolution solution, SolutionModel solutionModel, IShellLocks locks,
      SolutionAnalysisConfiguration sweaConfiguration,
      DaemonEnablePolicy enablePolicy,
      HighlightingResultsMap highlightingResultsMap,
      IconHost iconHost,
      PsiProjectFileTypeCoordinator projectFileTypeCoordinator,
      DataContexts dataContexts,
      ProjectModelViewHost projectModelHost,
      ILogger logger,
      RiderInspectionHost inspectionHost,
      IMainWindowPopupWindowContext mainWindowPopupWindowContext,
      ISettingsStore settingsStore,
      UITaskExecutorSwitchingImplementation taskExecutorProvider,
      SolutionLifecycleHost solutionLifecycleHost,
      IEnumerable<ISolutionAnalysisIssueClassifier> classifiers,
      SolutionSettings solutionSettings,
      SolutionAnalysisWarningsModeConfirmation solutionAnalysisWarningsModeConfirmation,
      ICalculatedSettingsSchema calculatedSettingsSchema,
      SolutionAnalysisCounterUsageCollector solutionAnalysisCounterUsageCollector) : base(logger)
    {
      mySolution = solution;
      mySweaConfiguration = sweaConfiguration;
      myIssues = highlightingResultsMap;
      myLocks = locks;
      myPsiProjectFileTypeCoordinator = projectFileTypeCoordinator;
      myIconHost = iconHost;
      myDataContexts = dataContexts;
      myProjectModelHost = projectModelHost;
      myLogger = logger;
      myInspectionHost = inspectionHost;
      myTaskExecutorProvider = taskExecutorProvider;
      mySolutionAnalysisCounterUsageCollector = solutionAnalysisCounterUsageCollector;
      myLifetime = lifetime;
      // Bursts of change notifications are coalesced: the indicator recomputes at most every 100
      // ms and the file list every 50 ms, both on the lock's thread.
      myGroupingEventIndicator = locks.CreateGroupingEvent(lifetime, "SolutionAnalysisHost.IssuesChanged",
        TimeSpan.FromMilliseconds(100), UpdateIndicatorState);
      myGroupingEventFileList = locks.CreateGroupingEvent(lifetime, "SolutionAnalysisHost.UpdateFileList",
        TimeSpan.FromMilliseconds(50), UpdateFileList);
      myIssueClassifiers = classifiers.ToArray();
      myEnablePolicy = enablePolicy;
      myModelFileLifetimes = new Dictionary<SolutionAnalysisIdWithContext, LifetimeDefinition>();
      
      // Combines two settings into one mode, and the flag wins: HighEnabledUntilFinished = true
      // yields HighUntilFinished whatever the utilization; with the flag false, Medium maps to
      // Medium. An unknown utilization value throws.
      PropertyBinding.Create2(lifetime, sweaConfiguration.ResourcesUtilization, sweaConfiguration.ResourcesUtilizationHighEnabledUntilFinished, ResourceUtilizationMode,
        (SolutionAnalysisResourcesUtilization utilization, bool highUntilFinished) =>
        {
          if (highUntilFinished)
            return ResourcesUtilizationMode.HighUntilFinished;
          
          return utilization switch
          {
            SolutionAnalysisResourcesUtilization.Minimal => ResourcesUtilizationMode.Minimal,
            SolutionAnalysisResourcesUtilization.Medium => ResourcesUtilizationMode.Medium,
            SolutionAnalysisResourcesUtilization.High => ResourcesUtilizationMode.High,
            _ => throw new ArgumentOutOfRangeException(nameof(utilization), utilization, null)
          };
        }, null);

      // Publishes an initial snapshot before subscribing, so the protocol has a state even if no
      // setting ever changes.
      myModel = RiderProjectModelExtensions.GetCurrentSolution(solutionModel).GetSolutionAnalysisModel();
      myModel.State.Value = new SolutionAnalysisState(mySweaConfiguration.Enabled.Value, ConvertWarningsModeToProtocol(mySweaConfiguration.WarningsMode.Value), sweaConfiguration.Paused.Value, ResourceUtilizationMode.Value);
      // Captured once at construction so SendFusData later reports whether analysis had completed
      // before this session started.
      var isCompletedOnce = sweaConfiguration.CompletedOnceAfterStart.Value;
      // Each handler below rebuilds the full state from the current values of the other three
      // fields and substitutes the changed one from args.New, because SolutionAnalysisState is
      // replaced as a whole.
      sweaConfiguration.WarningsMode.Change.Advise_HasNew(lifetime, args =>
      {
        myLogger.Verbose("Updating procotol warnings mode state from SWEA to {0}", args.New);
        myModel.State.SetValue(new SolutionAnalysisState(mySweaConfiguration.Enabled.Value,
          ConvertWarningsModeToProtocol(args.New), mySweaConfiguration.Paused.Value, ResourceUtilizationMode.Value));
      });
      sweaConfiguration.Enabled.Change.Advise_HasNew(lifetime, args =>
      {
        myLogger.Verbose("Updating procotol enabled state from SWEA to {0}", args.New);
        var state = new SolutionAnalysisState(args.New,
          ConvertWarningsModeToProtocol(mySweaConfiguration.WarningsMode.Value), mySweaConfiguration.Paused.Value, ResourceUtilizationMode.Value);
        myModel.State.SetValue(state);
        // The enabled and paused handlers require the main thread because they touch myTracker,
        // which the main-thread start and report actions also create and clear.
        locks.AssertMainThread();
        myTracker?.ProcessEnabledChanged(state);

        mySolutionAnalysisCounterUsageCollector.LogSweaEnabled(mySolution, args.New);
      });
      sweaConfiguration.Paused.Change.Advise_HasNew(lifetime, args =>
      {
        myLogger.Verbose($"Updating procotol paused state from SWEA to {args.New}" 
                         + (args.New ? ", Pause reason: " + sweaConfiguration.PauseReason : ""));
        var state = new SolutionAnalysisState(mySweaConfiguration.Enabled.Value,
          ConvertWarningsModeToProtocol(mySweaConfiguration.WarningsMode.Value), args.New, ResourceUtilizationMode.Value);
        myModel.State.SetValue(state);
        locks.AssertMainThread();
        myTracker?.ProcessPausedChanged(state);

        mySolutionAnalysisCounterUsageCollector.LogSweaPaused(mySolution, args.New);
      });
      ResourceUtilizationMode.Change.Advise_HasNew(lifetime, args =>
      {
        myLogger.Verbose("Updating procotol resources utilization mode state from SWEA to {0}", args.New);
        myModel.State.SetValue(new SolutionAnalysisState(mySweaConfiguration.Enabled.Value,
          ConvertWarningsModeToProtocol(mySweaConfiguration.WarningsMode.Value), mySweaConfiguration.Paused.Value, args.New));
      });

      // Each grouping event counts as settled when it has nothing pending; negating its waiting
      // property gives "no pending batch".
      var cachesLoaded = myGroupingEventFileList.CreateIsWaitingProperty().Not();
      var processingIssues = myGroupingEventIndicator.CreateIsWaitingProperty().Not();
      var idle = highlightingResultsMap.GroupingEventIsWaiting.Not();

      // isReady is the AND of four conditions: no pending file-list batch, no pending indicator
      // batch, the results map's own grouping event idle, and sweaConfiguration.Completed. For
      // example, when Completed is true but a 100 ms indicator batch is still pending, Ready stays
      // false until that batch runs.
      var idleAndRefreshed = CompositeProperty<bool, bool, bool>.Create(lifetime, cachesLoaded,
        processingIssues, (a, b) => a && b);

      var isReady = CompositeProperty<bool, bool, bool>.Create(lifetime, idle, idleAndRefreshed,
        (a, b) => a && b);

      isReady = CompositeProperty<bool, bool, bool>.Create(lifetime, isReady, sweaConfiguration.Completed,
        (a, b) => a && b);

      isReady.Change.Advise_HasNew(lifetime, args =>
      {
        myLogger.Verbose("Updating procotol completed state from SWEA to {0}", args.New);
        // Ready is written on the main thread, since this handler may fire wherever the composite
        // property changes.
        myLocks.ExecuteOrQueueEx(myLifetime, "SolutionAnalysisHost::UpdateReadyState", () =>
          myModel.Ready.SetValue(args.New));
        // Only the first transition to ready sends the summary; later true values only update
        // Ready.
        if (args.New && !myHasAlreadySentSweaFinished)
        {
          myHasAlreadySentSweaFinished = true;
          myLocks.ExecuteOrQueueEx(myLifetime, "SolutionAnalysisHost::SendFusData", () => SendFusData(isCompletedOnce));
        }
      });

      // Protocol-originated changes go to the solution personal settings layer rather than
      // directly to the configuration, which picks them up from settings.
      var solutionPersonalLayerSettings = solutionSettings.BindForWritingToSolutionPersonal();
      myModel.SetEnabled.Advise(lifetime, (state) =>
        { 
          myLogger.Verbose("Updating SWEA enabled from protocol to to {0}", state);
          // The protocol's boolean maps onto a scope: true becomes AnalysisScope.Custom and false
          // becomes None, matching GetEnabledFromBackendSettings, which treats only Custom as
          // enabled.
          solutionPersonalLayerSettings.SetValue((HighlightingSettings key) => key.AnalysisEnabled, state
            ? AnalysisScope.Custom
            : AnalysisScope.None);
        }
      );
      myModel.SetPaused.Advise(lifetime, (state) =>
        {
          myLogger.Verbose("Updating SWEA paused from protocol to to {0}", state);
          sweaConfiguration.PausedByUser.Value = state;
          // An explicit user pause supersedes any pending power-save restore.
          myRestorePauseAfterPowerSave = false;
        }
      );
      myModel.SetWarningsMode.Advise(lifetime, state =>
        {
          myLogger.Verbose("Updating SWEA warnings mode from protocol to to {0}", state);
          
          // When confirmation is required, the setting is written only from the accept callback;
          // the decline callback is empty, so the warnings mode stays as it was.
          if (solutionAnalysisWarningsModeConfirmation.ShouldShowUserConfirmation())
          {
            solutionAnalysisWarningsModeConfirmation.ShowUserConfirmation(lifetime, () =>
              {
                solutionPersonalLayerSettings.SetValue(calculatedSettingsSchema, (HighlightingSettings key) => key.SweaWarningsMode,
                  ConvertWarningsModeFromProtocol(state));
              },
              () =>
              {
              });
          }
          else
          {
            solutionPersonalLayerSettings.SetValue(calculatedSettingsSchema, (HighlightingSettings key) => key.SweaWarningsMode,
              ConvertWarningsModeFromProtocol(state));
          }
        }
      );

      // Reverse of the binding above. HighUntilFinished is stored as Medium plus the flag, so the
      // binding reads it back as HighUntilFinished because the flag wins; the other modes clear
      // the flag.
      myModel.SetResourceUtilizationMode.Advise(lifetime, state =>
        {
          switch (state)
          {
            case ResourcesUtilizationMode.Minimal:
              mySweaConfiguration.ResourcesUtilizationHighEnabledUntilFinished.Value = false;
              mySweaConfiguration.ResourcesUtilization.Value = SolutionAnalysisResourcesUtilization.Minimal;
              break;
            case ResourcesUtilizationMode.Medium:
              mySweaConfiguration.ResourcesUtilizationHighEnabledUntilFinished.Value = false;
              mySweaConfiguration.ResourcesUtilization.Value = SolutionAnalysisResourcesUtilization.Medium;
              break;
            case ResourcesUtilizationMode.High:
              mySweaConfiguration.ResourcesUtilizationHighEnabledUntilFinished.Value = false;
              mySweaConfiguration.ResourcesUtilization.Value = SolutionAnalysisResourcesUtilization.High;
              break;
            case ResourcesUtilizationMode.HighUntilFinished:
              mySweaConfiguration.ResourcesUtilizationHighEnabledUntilFinished.Value = true;
              mySweaConfiguration.ResourcesUtilization.Value = SolutionAnalysisResourcesUtilization.Medium;
              break;
            default:
              throw new ArgumentOutOfRangeException(nameof(state), state, null);
          }
        }
      );

      mySolutionLoadLifetimeDefinition = Lifetime.Define(lifetime);
      // Analysis stays paused until startup finishes; the pause is tied to this lifetime, which
      // BeforeFullStartupFinished terminates on its first signal.
      sweaConfiguration.Pause(mySolutionLoadLifetimeDefinition.Lifetime, "Solution is loading");
      solutionLifecycleHost.BeforeFullStartupFinished.Advise(mySolutionLoadLifetimeDefinition.Lifetime, _ => mySolutionLoadLifetimeDefinition.Terminate());

      myModel.RunAction.Advise(lifetime, action =>
        {
          switch (action)
          {
            case SolutionAnalysisAction.ReanalyzeAll:
              // Reanalysis is requested under a read lock.
              using (ReadLockCookie.Create())
              {
                SolutionAnalysisManager.GetInstance(mySolution).ReanalyzeAll();
              }
              break;
            
            case SolutionAnalysisAction.PreviousError:
              // Navigation between errors reuses the shared handler; only the direction differs.
              HandleGotoNextPrev(false, mainWindowPopupWindowContext);
              break;
            
            case SolutionAnalysisAction.NextError:
              HandleGotoNextPrev(true, mainWindowPopupWindowContext);
              break;
          }
        }
      );

      // Project-model ignore requests are queued under a read lock because they walk projects,
      // folders and source files.
      myModel.IgnoreErrorsByProjectModel.Advise(myLifetime, lists =>
        myLocks.ExecuteOrQueueReadLockEx(lifetime, "SolutionAnalysisHost::HandleProjectIgnore", () => HandleProjectModelIgnore(lists)));
      // Any change to errors, warnings, files pending reanalysis or ignore state only nudges the
      // indicator batch; the actual recomputation happens in UpdateIndicatorState.
      myIssues.Errors.Changed.Advise(lifetime, myGroupingEventIndicator.FireIncomingDontProlongate);
      myIssues.Warnings.Changed.Advise(lifetime, myGroupingEventIndicator.FireIncomingDontProlongate);
      myIssues.FilesToBeReanalyzedChanged.Advise(lifetime, myGroupingEventIndicator.FireIncomingDontProlongate);
      myIssues.IgnoreChanged.Advise(lifetime, myGroupingEventIndicator.FireIncomingDontProlongate);

      // Loaded, enabled and paused changes also affect the indicator state, so they feed the same
      // batch.
      sweaConfiguration.Loaded.Change.Advise(lifetime, myGroupingEventIndicator.FireIncomingDontProlongate);
      sweaConfiguration.Enabled.Change.Advise(lifetime, myGroupingEventIndicator.FireIncomingDontProlongate);
      sweaConfiguration.Paused.Change.Advise(lifetime, myGroupingEventIndicator.FireIncomingDontProlongate);

      // Per-file handler for issue changes. A fake pointer cannot be mapped to one model entry, so
      // it schedules a full file-list rebuild; a real pointer only refreshes counts of an entry
      // already in FileErrors. Both cases then refresh the file's error list if the client asked
      // for updates.
      Action<SourceFilePtr?> issuesChanged = ptr =>
      {
        // next line can happen after InvalidateAll() in case HighlightingResultsMap become empty (disable SWEA)
        if (!ptr.HasValue) return;

        if (ptr.Value.IsFake())
          myGroupingEventFileList.FireIncomingDontProlongate();
        else
          UpdateSingleFileInList(ptr.Value);
        myLogger.Trace("Updating issue lists for {0}", ptr);
        UpdateErrorListForPtr(ptr.Value);
      };
      myIssues.Errors.Changed.Advise(lifetime, issuesChanged);
      myIssues.Warnings.Changed.Advise(lifetime, issuesChanged); 
      
      // Seeds the protocol's Loaded flag and then follows changes on the main thread.
      myModel.Loaded.Value = mySweaConfiguration.Loaded.Value;
      sweaConfiguration.Loaded.Change.Advise_HasNew(lifetime,
        value =>
        {
          myLogger.Verbose("Updating SWEA loaded from protocol to to {0}", value.New);
          myLocks.ExecuteOrQueueEx(myLifetime, "SolutionAnalysisHost::Loaded",
            () =>
            myModel.Loaded.Value = value.New);
        });

      
      // Answers protocol queries from the settings property itself, so the result reflects
      // settings even before the configuration has reacted.
      myModel.GetEnabledFromBackendSettings.Set((lt, unit) =>
          sweaConfiguration.GetEnabledPropertyFromSettings(lt).Value == AnalysisScope.Custom);  

      myModel.HostReady.Value = true;
      logger.Verbose("SolutionAnalysisHost is ready");

      // Power save pauses analysis and restores the previous pause afterwards. For example,
      // PausedByUser false, power save on: it becomes true and the restore flag is set; power save
      // off: it goes back to false. If the user toggles pause in between, the restore flag is
      // cleared and their value stays.
      inspectionHost.InspectionsModel.PowerSaveEnabled.Advise(lifetime, b =>
      {
        if (!b)
        {
          if (myRestorePauseAfterPowerSave)
          {
            mySweaConfiguration.PausedByUser.Value = myWasPausedBeforePowerSave;
          }
          return;
        }

        // A disabled analysis is left alone, so nothing is recorded for restoration.
        if (!mySweaConfiguration.Enabled.Value)
          return;

        var oldValue = mySweaConfiguration.PausedByUser.Value;
        mySweaConfiguration.PausedByUser.Value = true; 
        myRestorePauseAfterPowerSave = true; 
        myWasPausedBeforePowerSave = oldValue;
      });

      // Builds a text and HTML issue report for the requested files: issues are collected here
      // under a read lock, then serialized and transformed in an executor task.
      myModel.CopyIssueReport.Set((taskLifetime, list) =>
      {
        var executor = myTaskExecutorProvider.CreateExecutor();

        var resultText = "";
        var resultHtml = "";
        
        var warningsMode = sweaConfiguration.WarningsMode.Value;
        
        var issuesToExport = new List<IIssue>();
        using (ReadLockCookie.Create())
          foreach (var fileInfos in list.GroupBy(it => it.File.FileId))
          {
            var projectFile = myProjectModelHost.GetItemById<IProjectFile>(fileInfos.Key);
            if (projectFile != null)
            {
              var seenIssues = new HashSet<Pair<string, int>>();

              foreach (var fileInfo in fileInfos)
              {
                // The (text, offset) pairs the client selected; when the list is empty, every
                // error (plus every warning in Full mode) of that context is exported.
                var issueDataSet = fileInfo.Issues.Select(it => Pair.Of(it.Text.TODO(), it.Offset)).ToJetHashSet();

                var sourceFilePtr = projectFile.ToSourceFile(TargetFrameworkId.Create(fileInfo.File.Context)).Ptr();

                if (fileInfo.Issues.Count == 0)
                {
                  issuesToExport.AddRange(myIssues.Errors.GetIssues(sourceFilePtr, false).Where(it => seenIssues.Add(Pair.Of(it.Message, it.NavigationOffset))));
                  if (warningsMode == SweaWarningsMode.Full)
                  {
                    issuesToExport.AddRange(myIssues.Warnings.GetIssues(sourceFilePtr, false).Where(it => seenIssues.Add(Pair.Of(it.Message, it.NavigationOffset))));
                  }
                }
                else
                {
                  // Removing from issueDataSet makes each requested pair match at most one issue
                  // per context, and seenIssues prevents duplicates across contexts.
                  issuesToExport.AddRange(myIssues.Errors.GetIssues(sourceFilePtr, false).Where(it => issueDataSet.Remove(Pair.Of(it.Message, it.NavigationOffset)) && seenIssues.Add(Pair.Of(it.Message, it.NavigationOffset))));
                  if (warningsMode == SweaWarningsMode.Full)
                  {
                    issuesToExport.AddRange(myIssues.Warnings.GetIssues(sourceFilePtr, false).Where(it => issueDataSet.Remove(Pair.Of(it.Message, it.NavigationOffset)) && seenIssues.Add(Pair.Of(it.Message, it.NavigationOffset))));
                  }
                }
              }
            }
          }

        executor.ExecuteTask(Strings.FormattingIssueReport_Text, TaskCancelable.Yes, pi =>
        {
          // Ending the request's lifetime cancels the formatting progress.
          taskLifetime.AddAction(() => (pi as ProgressIndicatorBase)?.Cancel());
          using (ReadLockCookie.Create())
          {
            // The report is written once to an in-memory stream and then transformed twice, so the
            // stream is rewound before each transformation.
            using (var stream = new MemoryStream())
            {
              var issuesReportWriter = mySolution.GetComponent<IssuesReportWriter>();
              issuesReportWriter.WriteReport(pi, stream, new[] {mySolution}, issuesToExport);

              var issuesReportTransformer = mySolution.GetComponent<IssuesReportTransformer>();

              using (var textStream = new MemoryStream())
              {
               
                stream.Rewind();
                issuesReportTransformer.TransformToText((_, innerStream) => stream.CopyTo(innerStream), "Issues")(NullProgressIndicator.Create(), textStream);
                // GetBuffer avoids a copy, but its buffer can be longer than the data, so only
                // Length bytes are decoded.
                resultText = Encoding.UTF8.GetString(textStream.GetBuffer(), 0, (int) textStream.Length);
              }

              using (var htmlStream = new MemoryStream())
              {
                stream.Rewind();
                issuesReportTransformer.TransformToHtml((_, innerStream) => stream.CopyTo(innerStream), "Issues")(NullProgressIndicator.Create(), htmlStream);

                resultHtml = Encoding.UTF8.GetString(htmlStream.GetBuffer(), 0, (int) htmlStream.Length);
              }
            }
          }
        });

        // The task fills resultText and resultHtml; if it did not run, the report carries the
        // empty strings they were initialized with.
        return RdTask<SolutionAnalysisIssueReport>.Successful(new SolutionAnalysisIssueReport(resultText, resultHtml));
      });
    }

    /// <summary>
    /// Maps the settings enum to the protocol enum one to one; any other value throws
    /// InvalidOperationException.
    /// </summary>
    private SolutionAnalysisWarningsMode ConvertWarningsModeToProtocol(SweaWarningsMode mode)
    {
      switch (mode)
      {
        case SweaWarningsMode.Full:
          return SolutionAnalysisWarningsMode.Full;
        case SweaWarningsMode.CompilerErrorsOnly:
          return SolutionAnalysisWarningsMode.CompilerErrorsOnly;
        case SweaWarningsMode.Disabled:
          return SolutionAnalysisWarningsMode.Disabled;
        default:
          throw new InvalidOperationException("Unexpected mode");
      }
    }

    /// <summary>
    /// Inverse of ConvertWarningsModeToProtocol, with the same exception for unknown values.
    /// </summary>
    private SweaWarningsMode ConvertWarningsModeFromProtocol(SolutionAnalysisWarningsMode mode)
    {
      switch (mode)
      {
        case SolutionAnalysisWarningsMode.Full:
          return SweaWarningsMode.Full;
        case SolutionAnalysisWarningsMode.CompilerErrorsOnly:
          return SweaWarningsMode.CompilerErrorsOnly;
        case SolutionAnalysisWarningsMode.Disabled:
          return SweaWarningsMode.Disabled;
        default:
          throw new InvalidOperationException("Unexpected mode");
      }
    }

    /// <summary>
    /// Recursively walks a project-model node down to its source files. visited stops a node from
    /// being processed twice when it is reachable from several requested nodes. For each file
    /// present in nodesWithErrors, every target context entry in FileErrors gets an ignore with an
    /// empty issue list and Ignore = true, which IgnoreHandler treats as ignoring all matching
    /// issues.
    /// </summary>
    private void HandleProjectIgnoreItem(
      object? item,
      HashSet<object> visited,
      Dictionary<object, int> nodesWithErrors)
    {
      if (item == null)
        return;

      if (visited.Contains(item))
        return;
      visited.Add(item);
      
      switch (item)
      {
        case ISolution solution:
          foreach (var project in solution.GetTopLevelProjects())
            HandleProjectIgnoreItem(project, visited, nodesWithErrors);
          break;
        
        case IProject project:
          foreach (var subItem in project.GetSubItems())
            HandleProjectIgnoreItem(subItem, visited, nodesWithErrors);
          break;
        
        case IProjectFolder folder:
          foreach (var subItem in folder.GetSubItems())
            HandleProjectIgnoreItem(subItem, visited, nodesWithErrors);
          break;
        
        case IProjectFile file:
          foreach (var sourceFile in file.ToSourceFiles())
          {
            if (nodesWithErrors.TryGetValue(file, out var id))
            {
              // Model keys carry the target framework string, so each target of a multi-targeted file
              // is ignored separately.
              var withContext = new SolutionAnalysisIdWithContext(id, sourceFile.PsiModule.TargetFrameworkId.PresentableString);
              if (myModel.FileErrors.ContainsKey(withContext))
                myModel.FileErrors[withContext].IgnoreIssues.Fire(new SolutionAnalysisIgnore(new List<SolutionAnalysisError>(), true));
            }
          }
          break;
      }
    }

    private void HandleProjectModelIgnore(SolutionAnalysisProjectModelIgnore lists)
    {
      // nodesWithErrors maps each project-model item that has a FileErrors entry to its model id,
      // so the walk can skip files with nothing to ignore.
      var visited = new HashSet<object>();
      var nodesWithErrors = new Dictionary<object, int>();
      foreach (var value in myModel.FileErrors)
      {
        foreach (var item in myProjectModelHost.GetItemsById(value.Key.FileId))
          nodesWithErrors[item] = value.Key.FileId;
      }
      
      // Each requested node id may resolve to several items; all of them are walked with the
      // shared visited set.
      foreach (var id in lists.NodeIDs)
      {
        foreach (var item in myProjectModelHost.GetItemsById(id))
          HandleProjectIgnoreItem(item, visited, nodesWithErrors);
      }
    }
    
    /// <summary>
    /// Finds the next or previous error from the active control's data context and navigates there.
    /// Nothing happens when no target is found or the source file is missing; the lifetime scopes
    /// the handler to this call.
    /// </summary>
    private void HandleGotoNextPrev(bool isNext, IMainWindowPopupWindowContext mainWindowPopupWindowContext)
    {
      Lifetime.Using(lifetime =>
      {
        using (ReadLockCookie.Create())
        {
          if (CreateHandler(lifetime, myDataContexts.CreateOnActiveControl(lifetime), isNext).FindTarget(out var sourceFile, out var offset, out var message) && sourceFile is {IsMissing: false})
          {
            // GetTextCaretPosition() returns -1 when text control has zero length
            // but we need at least start position of the document to navigate there.
            if (offset < 0)
            {
              offset = 0;
            }
            var point = new TextNavigationPoint(sourceFile, offset);
            // The caption passed to navigation depends on the direction.
            var options = NavigationOptions.FromWindowContext(mainWindowPopupWindowContext.Source, isNext ? Strings.NextError_Text : Strings.PreviousError_Text);
            mySolution.GetComponent<HostNavigationManager>().Navigate(point, options);
          }
        }
      });
    }

    /// <summary>
    /// Without a ready, enabled solution-wide analysis only the current file can be searched;
    /// otherwise the search spans the solution.
    /// </summary>
    private NextPrevHandler CreateHandler(Lifetime lifetime, IDataContext dataContext, bool isNext)
    {
      return (!mySweaConfiguration.EnabledAndReady.Value)
        ? new NextPrevErrorInFileHandler(lifetime, mySolution, dataContext, isNext)
        : new NextPrevErrorInSolutionHandler(lifetime, mySolution, dataContext, isNext);
    }

    /// <summary>
    /// Refreshes the four counters of an existing entry on the main thread. The false argument
    /// gives the count used as visible, true the total. When all four are zero nothing changes;
    /// removal of entries happens only in UpdateFileList, and files not yet in the model are
    /// ignored.
    /// </summary>
    private void UpdateSingleFileInList(SourceFilePtr ptr)
    {
      myLocks.AssertMainThread();

      var warnings = myIssues.Warnings.GetIssueCount(ptr, false);
      var totalWarnings = myIssues.Warnings.GetIssueCount(ptr, true);
      var errors = myIssues.Errors.GetIssueCount(ptr, false);
      var totalErrors = myIssues.Errors.GetIssueCount(ptr, true);
      myLogger.Trace("Updating single pointer; got {0} errors visible, {1} warnings visible, {2} total errors, {3} total warnings", errors, warnings, totalErrors, totalWarnings);

      if (errors > 0 || totalErrors > 0 || warnings > 0 || totalWarnings > 0) 
      {
        var fileId = FileToId(ptr);
        if (fileId == null)
          return;

        if (!myModel.FileErrors.ContainsKey(fileId))
          return;
        
        var boundErrors = myModel.FileErrors[fileId];
        boundErrors.VisibleErrorCount.Value = errors;
        boundErrors.VisibleWarningCount.Value = warnings;
        boundErrors.TotalErrorCount.Value = totalErrors;
        boundErrors.TotalWarningCount.Value = totalWarnings;
      }
    }

    /// <summary>
    /// Maps a source file to its model key: the project-model id plus the target framework string.
    /// When the project file itself has no id (0), the id of its containing project is used
    /// instead. Returns null for invalid pointers, files outside the project model, or when both
    /// ids are 0.
    /// </summary>
    private SolutionAnalysisIdWithContext? FileToId(SourceFilePtr ptr)
    {
      if (!ptr.IsValid())
        return null;

      var file = ptr.File;
      var projectFile = file.ToProjectFile();
      if (projectFile == null)
        return null;

      var id = myProjectModelHost.GetIdByProjectModelElement(projectFile);
      if (id == 0)
      {
        IProject? containingProject;
        // GetProject needs a read lock, which this path takes explicitly.
        using (myLocks.UsingReadLock())
          containingProject = projectFile.GetProject();
        id = myProjectModelHost.GetIdByProjectModelElement(containingProject);
      }

      if (id == 0)
        return null;
      
      var context = file.PsiModule.TargetFrameworkId.PresentableString;
      return new SolutionAnalysisIdWithContext(id, context);
    }
    
    /// <summary>
    /// Sets or clears the Ignored flag on a file's issues. An empty issue list affects every error,
    /// plus every warning in Full mode; otherwise only issues whose (message, offset) is in
    /// targetSet. For example, Ignore = true with [("Unused", 40)] flips only that issue, and only
    /// if it is not already ignored. Counts and the error list are refreshed afterwards.
    /// </summary>
    private void IgnoreHandler(SourceFilePtr pointer, SolutionAnalysisIgnore ignore)
    {
      myLogger.Trace("Got ignore request: {0} {1} {2}", pointer, pointer.IsValid(), pointer.IsFake());

      // fake files make no sense here. But for safety, check validity with the locks first
      if (!pointer.IsValid() || pointer.IsFake())
        return;
      
      var targetSet = ignore.Issues.Select(issue => new Pair<string, int>(issue.Text, issue.Offset)).ToSet();

      // Read once, so the whole operation uses one warnings mode even if the setting changes
      // meanwhile.
      var includeWarnings = mySweaConfiguration.WarningsMode.Value;
     
      myIssues.RunOperationWithLock(() =>
      {
        if (ignore.Issues.Count == 0)
          myLogger.Trace("Mass ignore");
        else
          myLogger.Trace("Selective ignore");
        
        var settings = pointer.File.GetLazySettingsStoreWithEditorConfig(mySolution);
        // Severity is resolved per issue with the file's settings, including editorconfig, so the
        // filter matches what the editor shows.
        foreach (var stageResults in myIssues[pointer].StageResults)
        {
          var issues = stageResults.Value.Issues;
          for (var index = 0; index < issues.Length; index++)
          {
            var data = issues[index];
            var severity = data.GetSeverity(pointer.File, mySolution, settings);
            if (severity == Severity.ERROR ||
                includeWarnings == SweaWarningsMode.Full &&
                severity == Severity.WARNING)
            {
              // Only issues whose flag actually changes are written, which keeps the trace log
              // limited to real changes.
              if (data.Ignored != ignore.Ignore &&
                  (targetSet.IsEmpty() || targetSet.Contains(new Pair<string, int>(data.Message, data.NavigationOffset))))
              {
                data.Ignored = ignore.Ignore;
                if (myLogger.IsTraceEnabled())
                  myLogger.Trace("Ignored {0} {1} to {2}", data.Message, data.NavigationOffset, data.Ignored);
              }
            }
          }
        }
        // no write lock is needed since we don't change the key (source file) here
        myIssues.OnIgnoreChanged(pointer);
      });

      // The refresh runs after the locked operation so the new flags are visible in both counts
      // and list.
      UpdateSingleFileInList(pointer);
      myLogger.Trace("Updating issue lists from IgnoreHandler");
      UpdateErrorListForPtr(pointer);
    }
 
    /// <summary>
    /// Opens the file at the requested offset, with -1 treated as the start of the file, and makes
    /// the file's target framework current for its project, so the editor context matches the entry
    /// the user clicked.
    /// </summary>
    private void NavigationHandler(SourceFilePtr pointer, SolutionAnalysisNavigation navigation)
    {
      using (ReadLockCookie.Create())
      {
        if (!pointer.IsValid())
          return;

        var sourceFile = pointer.File;
        if (sourceFile.IsValid())
        {
          sourceFile.Navigate(
            new TextRange(navigation.Offset == -1 ? 0 : navigation.Offset),
            navigation.Activate);
          var project = sourceFile.GetProject();
          if (project != null)
            mySolution.GetComponent<ProjectContext>().TrySetCurrentTargetFrameworkId(project, sourceFile.PsiModule.TargetFrameworkId);
        }
      }
    }

    /// <summary>
    /// Rebuilds FileErrors from the current issue maps. Files with issues are added or have their
    /// counts updated, entries with no matching file are removed along with their lifetimes, and
    /// entries whose client asked for updates get fresh error lists. It runs on the main thread
    /// under a read lock.
    /// </summary>
    private void UpdateFileList()
    {
      myLocks.AssertMainThread();
      var fileErrorCounts = CollectPerFileCounts();
      var validFileIds = new Dictionary<SolutionAnalysisIdWithContext, SourceFilePtr>();

      using (ReadLockCookie.Create())
      {
        foreach (var fileErrorCount in fileErrorCounts)
        {
          var fileId = FileToId(fileErrorCount.Key);

          if (fileId != null)
          {
            // validFileIds remembers which pointer produced each key, so removal and the update
            // pass can find the file again.
            validFileIds[fileId] = fileErrorCount.Key;
            AddFileToModel(fileErrorCount.Value, fileErrorCount.Key);
          }
        }
        
        // Keys to remove are collected first because FileErrors cannot be modified while its keys
        // are being enumerated.
        var toDelete = new List<SolutionAnalysisIdWithContext>();
        foreach (var modelFileId in myModel.FileErrors.Keys)
        {
          if (!validFileIds.ContainsKey(modelFileId))
          {
            var toRemove = modelFileId;
            toDelete.Add(toRemove);
          }
        }

        foreach (var deleted in toDelete)
        {
          myModel.FileErrors.Remove(deleted);
          // Terminating the entry's lifetime drops its ignore, navigation and update handlers.
          myModelFileLifetimes[deleted].Terminate();
          myModelFileLifetimes.Remove(deleted);
        }

        foreach (var bindableValuePair in myModel.FileErrors)
        {
          if (bindableValuePair.Value.RequireUpdates.Value && validFileIds.ContainsKey(bindableValuePair.Key))
          {
            myLogger.Trace("Updating issue lists from UpdateFileList for {0}", validFileIds[bindableValuePair.Key]);
            UpdateErrorListForPtr(validFileIds[bindableValuePair.Key]);
          }
        }
      }
    }

    /// <summary>
    /// Creates a model entry for a file with issues, or only refreshes counts if the key already
    /// exists. New entries start with RequireUpdates false and an empty list; the actual issues are
    /// sent only after the client sets RequireUpdates.
    /// </summary>
    private void AddFileToModel(ErrorCounts counts, SourceFilePtr filePointer)
    {
      myLocks.AssertMainThread();
      var fileId = FileToId(filePointer);
      if (fileId == null) return;
      
      if (myModel.FileErrors.ContainsKey(fileId))
      {
        UpdateSingleFileInList(filePointer);
        return;
      }

      var projectFile = filePointer.File.ToProjectFile();
      // The icon comes from the language service for the file's type; files without a project file
      // or service get no icon.
      var fileService = projectFile != null ? myPsiProjectFileTypeCoordinator.TryGetService(projectFile.LanguageType) : null;
      var boundErrors = new SolutionAnalysisErrors(GetFileName(filePointer.File), fileService != null ? myIconHost.Transform(fileService.Icon) : null, fileId)
      {
        VisibleErrorCount = { Value = counts.VisibleErrors },
        VisibleWarningCount = { Value = counts.VisibleWarnings },
        TotalErrorCount = {Value = counts.TotalErrors},
        TotalWarningCount = {Value = counts.TotalWarnings},
        RequireUpdates = {Value = false},
        Errors = {Value = new SolutionAnalysisErrorListWithIgnore(new List<SolutionAnalysisErrorWithIgnore>())}
      };

      // The entry's lifetime is a child of the component lifetime, so component shutdown also ends
      // every entry.
      var modelFileLifetime = Lifetime.Define(myLifetime);
      Assertion.Assert(!myModelFileLifetimes.ContainsKey(fileId), "!myModelFileLifetimes.ContainsKey(fileId)");
      myModelFileLifetimes[fileId] = modelFileLifetime;
      var boundLifetime = modelFileLifetime.Lifetime;
      
      boundErrors.IgnoreIssues.Advise(boundLifetime, ignore =>
      {
        IgnoreHandler(filePointer, ignore);
      });
      boundErrors.NavigateToError.Advise(boundLifetime, navigation =>
      {
        NavigationHandler(filePointer, navigation);
      });
      // When the client turns RequireUpdates on, the current list is sent immediately; turning it
      // off sends nothing.
      boundErrors.RequireUpdates.Advise(boundLifetime, b =>
      {
        if (!b) return;

        myLogger.Trace("Updating issue lists from RequireUpdates for {0}", filePointer);
        using (ReadLockCookie.Create())
          UpdateErrorListForPtr(filePointer);
      });
      // Adding under boundLifetime ties the entry's presence in the map to that lifetime.
      myModel.FileErrors.Add(boundLifetime, fileId, boundErrors);
    }
    
    /// <summary>
    /// Prefers the project-relative path and falls back to the bare file name for files outside the
    /// project model.
    /// </summary>
    private string GetFileName(IPsiSourceFile file)
    {
      var projectFile = file.ToProjectFile();
      return projectFile?.GetPresentableProjectPath() ?? file.Name;
    }


    /// <summary>
    /// True when any registered classifier claims the issue; with no classifiers it is always
    /// false.
    /// </summary>
    private bool IsIssueFromRoslyn(IssuePointer ptr)
    {
      foreach (var classifier in myIssueClassifiers)
      {
        if (classifier.IsIssueFromRoslyn(ptr))
          return true;
      }

      return false;
    }
    
    /// <summary>
    /// Sends the full issue list for one file, but only for entries whose client has set
    /// RequireUpdates. Errors and warnings (both using the true argument) are merged and sorted by
    /// offset, so an error at 120 and a warning at 30 are sent as the warning first, then the
    /// error. The third argument marks warnings.
    /// </summary>
    private void UpdateErrorListForPtr(SourceFilePtr ptr)
    {
      if (!ptr.IsValid())
        return;
      
      myLocks.AssertMainThread();

      var id = FileToId(ptr);
      if (id == null)
        return;

      if (!myModel.FileErrors.ContainsKey(id))
        return;
      myLogger.Trace("Updating error list for {0}", ptr);

      var boundErrors = myModel.FileErrors[id];
      if (!boundErrors.RequireUpdates.Value)
        return;
      
      myLogger.Trace("Actually sending data");
      var riderErrors = myIssues.Errors.GetIssues(ptr, true);
      var riderWarnings = myIssues.Warnings.GetIssues(ptr, true);
      var newErrorList = riderErrors.Select(issue => new SolutionAnalysisErrorWithIgnore(issue.Message, issue.NavigationOffset, false, issue.Ignored, IsIssueFromRoslyn(issue)))
        .Concat(riderWarnings.Select(issue => new SolutionAnalysisErrorWithIgnore(issue.Message, issue.NavigationOffset, true,
          issue.Ignored, IsIssueFromRoslyn(issue)))).ToList();
      
      // Subtraction is a valid comparison here because both values are non-negative offsets within
      // one file.
      newErrorList.Sort((a, b) => a.Offset - b.Offset);
      
      boundErrors.Errors.Value = new SolutionAnalysisErrorListWithIgnore(newErrorList);
    }

    /// <summary>
    /// Per-file visible and total counts of errors and warnings, as reported by the issue maps.
    /// </summary>
    private struct ErrorCounts
    {
      public readonly int VisibleErrors;
      public readonly int VisibleWarnings;
      public readonly int TotalErrors;
      public readonly int TotalWarnings;

      public ErrorCounts(int visibleErrors, int visibleWarnings, int totalErrors, int totalWarnings)
      {
        VisibleErrors = visibleErrors;
        VisibleWarnings = visibleWarnings;
        TotalErrors = totalErrors;
        TotalWarnings = totalWarnings;
      }
    }

    /// <summary>
    /// Merges error and warning counts into one entry per file. A file with only warnings gets zero
    /// error counts, because GetValueSafe returns the default struct. For example, 2 errors and 3
    /// warnings for the same file give (2, 3, totals).
    /// </summary>
    private IDictionary<SourceFilePtr, ErrorCounts> CollectPerFileCounts()
    {
      var perFile = new Dictionary<SourceFilePtr, ErrorCounts>();

      var errorsWithCounts = myIssues.Errors.GetFilesWithIssues(true).Select(it =>
        Tuple.Create(it, myIssues.Errors.GetIssueCount(it, false), myIssues.Errors.GetIssueCount(it, true))).ToList();
      var warningsWithCounts = myIssues.Warnings.GetFilesWithIssues(true).Select(it =>
        Tuple.Create(it, myIssues.Warnings.GetIssueCount(it, false), myIssues.Warnings.GetIssueCount(it, true))).ToList();

      foreach (var error in errorsWithCounts)
      {
        perFile[error.Item1] = new ErrorCounts(error.Item2, 0, error.Item3, 0);
      }

      foreach (var warning in warningsWithCounts)
      {
        var errors = perFile.GetValueSafe(warning.Item1);
        perFile[warning.Item1] = new ErrorCounts(errors.VisibleErrors, warning.Item2, errors.TotalErrors, warning.Item3);
      }

      return perFile;
    }

    /// <summary>
    /// Recomputes the indicator and pushes IssuesState. The state comes from the first matching
    /// condition: disabled, paused, loading caches, analyzing changes, idle, or in progress. Once
    /// caches are loaded, errors, warnings and interruption are added as flags. Icons are then
    /// chosen from that state and the progress fraction.
    /// </summary>
    private void UpdateIndicatorState()
    {

      if (!mySolution.IsValid() ||
          !mySolution.GetComponent<ISolutionOwner>().IsRealSolutionOwner)
        // otherwise, exception on opening a solution with Rider. The exception is expected as it's not the true solution
        return;
      
      var errors = 0;
      var warnings = 0;
      var total = 0;
      IndicatorState state;
      double pct;
      
      if (mySweaConfiguration.SweaCachesReady.Value)
      {
        var issueMap = myIssues.Errors;
        var warningsMap = myIssues.Warnings;
        var includeWarnings = mySweaConfiguration.WarningsMode.Value;

        // errors counts files, not issues: a file qualifies when it has visible errors, or visible
        // warnings in Full mode. total is the visible error count, and warnings is reported only
        // in Full mode.
        errors = CollectPerFileCounts().Count(it => it.Value.VisibleErrors > 0 || (includeWarnings == SweaWarningsMode.Full && it.Value.VisibleWarnings > 0));
        total = issueMap.GetIssueCount(false);        
        warnings = includeWarnings == SweaWarningsMode.Full ? warningsMap.GetIssueCount(false) : 0;
      }
      
      pct = 0;
      if (!mySweaConfiguration.Enabled.Value)
        state = IndicatorState.DISABLED;
      else if (mySweaConfiguration.Paused.Value)
        state = mySweaConfiguration.Loaded.Value ? IndicatorState.PAUSED : IndicatorState.CACHE_LOAD_PAUSED;
      else if (!mySweaConfiguration.Loaded.Value)
      {
        if (myLoadingProgress != null)
        {
          state = IndicatorState.CACHE_LOAD_IN_PROGRESS;
          var fLoadingFraction = (float) myLoadingProgress.Fraction.Value;
          pct = fLoadingFraction;
          // The tooltip shows the loading fraction as a whole percentage.
          myCurrentIconTooltip = Strings.SolutionAnalysis_Loading_Analysis_Results_Text.Format(pct.ToString("P0"));
        }
        else
          state = IndicatorState.CACHE_LOAD_WAITING;        
      }
      else if (myAnalyzingChanges)
        state = IndicatorState.ANALYZING_CHANGES;
      else
      {
        if (myIssues.FilesToBeReanalyzedCount <= 0)
          state = IndicatorState.DEFAULT;
        else
        {
          state = IndicatorState.IN_PROGRESS;
          int totalFiles;
          int left;
          lock (myIssues)
          {
            totalFiles = myIssues.TotalFilesToBeAnalyzed;
            left = myIssues.FilesToBeReanalyzedCount;
          }

          Logger.Assert(totalFiles > 0, "total > 0");
          Logger.Assert(totalFiles >= left, "total >= left");
          // Progress is the share already analyzed: with 40 files in total and 10 left, pct = 30 /
          // 40 = 0.75. Both values are read under one lock so they stay consistent with each
          // other.
          pct = ((double) (totalFiles - left)) / totalFiles;
        }
      }

      if (mySweaConfiguration.Loaded.Value)
      {
        Assertion.Assert(myIssues != null, "Issues != null");
        // Errors take priority over warnings, and warnings count only in Full mode.
        if (!myIssues.Errors.IsEmpty(false))
          state |= IndicatorState.ERRORS;
        else if (mySweaConfiguration.WarningsMode.Value == SweaWarningsMode.Full && !myIssues.Warnings.IsEmpty(false))
          state |= IndicatorState.WARNINGS;

        if (myInterrupted)
          state |= IndicatorState.INTERRUPTED;
      }

      // GetCurrentIcon may return several frames for animated states; each is transformed for the
      // protocol.
      myCurrentIcons = GetCurrentIcon(state, pct).Select(icon => myIconHost.Transform(icon)).ToList();
      myModel.IssuesState.Value = new SolutionAnalysisIssuesState(myCurrentIcons, errors, total, warnings, myCurrentIconTooltip);
    }

    /// <summary>
    /// Called when cache loading starts. It creates a progress whose fraction and running-state
    /// changes nudge the indicator. When running goes from true to false, its subscriptions end and
    /// myLoadingProgress is cleared, and the indicator switches from loading progress to its other
    /// states. Calling it again while a progress exists fails the assertion.
    /// </summary>
    public override IProgressIndicator ShowLoadingProgress()
    {
      // in case SWEA have been already started
      myInterrupted = false;
      
      Assertion.Assert(myLoadingProgress == null, "myLoadingProgress == null");
      myLoadingProgress = new ProgressIndicator(myLifetime);
      var def = Lifetime.Define(myLifetime, "SweaLoadingProgress");
      myLoadingProgress.Fraction.Change.Advise(def.Lifetime,
        evts => myGroupingEventIndicator.FireIncomingDontProlongate());
      myLoadingProgress.IsRunning.Change.Advise(def.Lifetime, evts =>
      {
        myGroupingEventIndicator.FireIncomingDontProlongate();
        
        if (evts.HasOld && evts.Old && evts.HasNew && !evts.New)
        {
          // Clean up on the way down. When this code runs, the progress instance is about to be disposed,
          // including all those change handlers
          def.Terminate();
          myLoadingProgress = null;
        }
      });
      
      return myLoadingProgress;
    }

    /// <summary>
    /// Marks analysis as reacting to changes, clearing any interruption. On the first call the
    /// model is told analysis has started, the suspend-time tracker is created and the start is
    /// logged, all queued to the main thread.
    /// </summary>
    public override void StartAnalyzingChanges()
    {
      if (!myHasAlreadySentSweaStarted)
      {
        myLocks.ExecuteOrQueueEx(myLifetime, "SolutionAnalysisHost::SendFusData", () =>
        {
          if (myHasAlreadySentSweaStarted)
            return;
          
          myHasAlreadySentSweaStarted = true;
          myModel.SweaStarted();
          myTracker = new SolutionAnalysisSuspendTimeTracker();
          mySolutionAnalysisCounterUsageCollector.LogSweaStart(mySolution);
        });
      }

      myAnalyzingChanges = true;
      myInterrupted = false;
      myGroupingEventIndicator.FireIncomingDontProlongate();
    }

    /// <summary>
    /// Updates the tooltip for each analyzed file. Files outside the enable policy get a generic
    /// text; otherwise the position is counted from the maps. For example, with 40 in total and 10
    /// left, done is 30 and the text shows file 31 of 40.
    /// </summary>
    public override void AnalyzingFile(IPsiSourceFile file)
    {
      myAnalyzingChanges = false;
      myInterrupted = false;

      if (!myEnablePolicy.IsSwaEnabled(file))
      {
        myCurrentIconTooltip = Strings.SolutionAnalysis_Analyzing_Files_Text;
      }
      else
      {
        var totalToReanalyse = myIssues.TotalFilesToBeAnalyzed;
        var leftToReanalyse = myIssues.FilesToBeReanalyzedCount;
        var done = totalToReanalyse - leftToReanalyse;

        myCurrentIconTooltip = Strings.SolutionAnalysis_Analyzing_Files_N_Text.Format(done + 1, totalToReanalyse, file.Name);
      }

      myLogger.Trace("New SWEA icon text is {0}", myCurrentIconTooltip ?? "NULL");

      myGroupingEventIndicator.FireIncomingDontProlongate();
    }

    /// <summary>
    /// Leaves the analyzing state and drops the tooltip; the next indicator update then chooses
    /// DEFAULT or IN_PROGRESS from the remaining file count.
    /// </summary>
    public override void AnalyzingFilesCompleted()
    {
      myAnalyzingChanges = false;
      myCurrentIconTooltip = null;
      myLogger.Verbose("SWEA completed file analysis");
      myGroupingEventIndicator.FireIncomingDontProlongate();
    }

    /// <summary>
    /// An interruption is handled like completion.
    /// </summary>
    public override void AnalyzingFilesInterrupted()
    {
      AnalyzingFilesCompleted();
    }

    /// <summary>
    /// Sends the one-time summary: suspend time, whether any visible error exists, how many files
    /// have errors, and their distinct lower-case extensions. The tracker is taken and cleared; a
    /// fresh one is used if analysis never started.
    /// </summary>
    private void SendFusData(bool isCompletedOnce)
    {
      var tracker = myTracker ?? new SolutionAnalysisSuspendTimeTracker();
      myTracker = null;
      
      // fake files are backups, do not count them here
      var filesWithIssuesPtr = myIssues.Errors.GetFilesWithIssues(true).Where(it => myIssues.Errors.GetIssueCount(it, true) > 0).ToArray();
      // Files without a source file drop out of the extension list, and Distinct leaves one entry
      // per extension.
      var languages = filesWithIssuesPtr.Select(it => it.File?.GetLocation().ExtensionNoDot.ToLowerInvariant()).Where(it => it != null).Distinct().ToArray();
      
      var fusData = new SolutionAnalysisFusData(tracker.SuspendTimeMs, myIssues.Errors.GetIssueCount(false) > 0, filesWithIssuesPtr.Length, languages);
      myModel.SendFusData(fusData);
      mySolutionAnalysisCounterUsageCollector.LogSweaReady(mySolution, !isCompletedOnce, fusData);
    }

    /// <summary>
    /// The main part of the state, masked with 0x1F, selects the icon set, and the ERRORS and
    /// WARNINGS flags choose its color. Progress states pick a base image by fraction and compose
    /// it with each animation frame; for example, 0.75 with nine images picks index (int)(0.75 * 8)
    /// = 6. A main part outside the cases throws.
    /// </summary>
    private static IconId[] GetCurrentIcon(IndicatorState state, double fProgressFraction)
    {
      switch (state & (IndicatorState) 0x1F)
      {
        case IndicatorState.DEFAULT:
          return new[]
          {
            state.Has(IndicatorState.ERRORS)
              ? SolutionAnalysisIndicatorRoundImages.ourFinsihedErrorsImage
              : state.Has(IndicatorState.WARNINGS)
                ? SolutionAnalysisIndicatorRoundImages.ourFinsihedWarningsImage
                : SolutionAnalysisIndicatorRoundImages.ourFinsihedNoErrorsImage
          };

        case IndicatorState.IN_PROGRESS:
          IconId baseicon = state.Has(IndicatorState.ERRORS)
            ? SolutionAnalysisIndicatorRoundImages.ourErrorsProgressImages[
              (int) (fProgressFraction * (SolutionAnalysisIndicatorRoundImages.ourErrorsProgressImages.Length - 1))]
            : state.Has(IndicatorState.WARNINGS)
              ? SolutionAnalysisIndicatorRoundImages.ourWarningsProgressImages[(int) (fProgressFraction *
                (SolutionAnalysisIndicatorRoundImages.ourWarningsProgressImages.Length - 1))]
              : SolutionAnalysisIndicatorRoundImages.ourNoErrorsProgressImages[
                (int) (fProgressFraction * (SolutionAnalysisIndicatorRoundImages.ourNoErrorsProgressImages.Length - 1))
              ];
          var images = state.Has(IndicatorState.ERRORS)
            ? SolutionAnalysisIndicatorRoundImages.ourErrorsProgressAnimationImages
            : state.Has(IndicatorState.WARNINGS)
              ? SolutionAnalysisIndicatorRoundImages.ourWarningsProgressAnimationImages
              : SolutionAnalysisIndicatorRoundImages.ourNoErrorsProgressAnimationImages;
          return images.Select(icon => CompositeIconId.Compose(baseicon, icon)).ToArray();
        case IndicatorState.CACHE_LOAD_IN_PROGRESS:
          baseicon =
            SolutionAnalysisIndicatorRoundImages.ourLoadingProgressImages[
              (int) (fProgressFraction * (SolutionAnalysisIndicatorRoundImages.ourLoadingProgressImages.Length - 1))];
          return SolutionAnalysisIndicatorRoundImages.ourLoadingProgressAnimationImages
            .Select(icon => CompositeIconId.Compose(baseicon, icon)).ToArray();
        case IndicatorState.ANALYZING_CHANGES:
          // Each frame appears twice, which holds every frame for two steps of the animation.
          return
            SolutionAnalysisIndicatorRoundImages.ourAnalyzingChangesImages.SelectMany(icon => new[] {icon, icon})
              .ToArray();

        case IndicatorState.DISABLED:
          return new[] {SolutionAnalysisIndicatorRoundImages.ourOffImage};

        case IndicatorState.CACHE_LOCKED:
        case IndicatorState.HIGHLIGHTER_IS_MISSING:
          return new[] {SolutionAnalysisIndicatorRoundImages.ourCacheLockedImage};

        case IndicatorState.PAUSED:
        case IndicatorState.CACHE_LOAD_PAUSED:
          return new[] {SolutionAnalysisIndicatorRoundImages.ourPausedImage};
        
        case IndicatorState.CACHE_LOAD_WAITING:
          // While waiting for cache loading, the off image is shown with an effect applied rather
          // than plain.
          return new IconId[] {new EffectOnIconId(SolutionAnalysisIndicatorRoundImages.ourOffImage, 0.3, null, 0d)};

        default:
          throw new ArgumentOutOfRangeException("state", state & (IndicatorState) 0x1F,
            "Unexpected state main part.");
      }
    }
  }
}
