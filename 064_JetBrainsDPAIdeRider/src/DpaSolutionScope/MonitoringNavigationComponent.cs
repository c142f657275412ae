/*
 * Routes snapshot requests from the DPA protocol to the dotTrace viewer and forwards AI assistant
 * calls to the AI model. An open request stores its parameters in a context for that snapshot
 * path, then either opens the snapshot or reuses the tab that is already open. When the viewer
 * reports a new snapshot controller, the matching context takes it and applies the filters again.
 * Both paths share the context dictionary under one lock, and both queue the filter step on the
 * threading service. The status bar, stack trace and tool window presenters forward their calls
 * into the frontend model.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DPA.Core.Orchestration;
using DPA.Core.Session;
using DPA.Core.SolutionComponents;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Common.Util.Metadata;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.DPA.Ide.Core.DpaSolutionScope;
using JetBrains.DPA.Protocol.Core;
using JetBrains.DotTrace.Api.Viewer;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Extension;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Ide.Rider.DpaSolutionScope
{
  public class MonitoringNavigationComponent
  {
    private readonly IDotTraceViewerApi myDotTraceViewerApi;
    private readonly IThreading myThreading;
    private readonly Lifetime myLifetime;
    private readonly object myLockObject = new object();
    /// <summary>
    /// Contexts are keyed by snapshot path. They are added by open requests and never removed here,
    /// so a path keeps its context when it is opened again.
    /// </summary>
    private readonly Dictionary<FileSystemPath, SnapshotContext> myContexts = new Dictionary<FileSystemPath, SnapshotContext>();

    public MonitoringNavigationComponent(
      Lifetime lifetime,
      IDpaProtocolRoot protocolRoot,
      IDotTraceViewerApi dotTraceViewerApi,
      DpaMonitoringAiAssistantModel aiaModel,
      IThreading threading)
    {
      myThreading = threading;
      myLifetime = lifetime;
      myDotTraceViewerApi = dotTraceViewerApi;
      dotTraceViewerApi.Snapshots.AddRemove.Advise(lifetime, OnSnapshotAdded);
      protocolRoot.OpenDotTrace.Advise(lifetime, OnSnapshotOpenRequest);
      // Opening dotTrace is reported as possible unless the viewer API is the stub implementation.
      protocolRoot.CanOpenDotTrace.Value = !(dotTraceViewerApi is DotTraceViewerApiStub);
      // Each agent from the assistant model becomes an option built from its action id and
      // resource key, with null as the third value.
      protocolRoot.ListAI.SetAsync(async (lt, _) =>
        (await aiaModel.ListAgents.Start(lt, Unit.Instance))
          .Select(y => new IssueAgentOption(y.ActionId, y.ResourceBundleKey, null)).ToList());
      protocolRoot.CallAI.Advise(lifetime, description =>
      {
        aiaModel.HandleIssue.Fire(description);
      });
      protocolRoot.RequestSnapshotAnalysis.Advise(lifetime, path =>
      {
        // Authorization is requested first. The analysis is requested even if authorization fails:
        // the error is logged, and the missing result gives a null URL and an empty header
        // dictionary.
        aiaModel.RequestAuth.Start(lifetime, Unit.Instance).Result.Advise(lifetime, x =>
        {
          if (x.Status != RdTaskStatus.Success)
          {
            Logger.LogException(x.Error);
          }

          dotTraceViewerApi.RequestAnalysis(
            FileSystemPath.Parse(path),
            x.Result?.Url,
            x.Result?.Headers.ToDictionary(y => y.Key, y => y.Value) ?? new Dictionary<string, string>());
        });
      });
      protocolRoot.CancelSnapshotAnalysis.Advise(lifetime, path =>
      {
        dotTraceViewerApi.DiscardAnalysis(FileSystemPath.Parse(path));
      });
    }

    private void OnSnapshotOpenRequest(DotTraceParameters parameters)
    {
      // Requests without a snapshot path are ignored.
      if (parameters.Snapshot == null)
      {
        return;
      }

      lock (myLockObject)
      {
        var fileSystemPath = FileSystemPath.Parse(parameters.Snapshot);
        SnapshotContext context;
        if (myContexts.TryGetValue(fileSystemPath, out context))
        {
          // An existing controller is dropped if the request needs data newer than the last open,
          // or if the viewer no longer lists the snapshot. For example, a context opened at time T
          // and a request needing T plus five minutes closes the tab and reopens the file.
          if (context.MaxTime < parameters.MaxRequiredTime ||
              myDotTraceViewerApi.Snapshots.All(x => x.SnapshotPath != fileSystemPath))
          {
            context.Controller?.CloseSnapshot();
            context.Controller = null;
          }
        }
        else
        {
          context = new SnapshotContext();
          myContexts[fileSystemPath] = context;
        }

        // Parameters are replaced before the controller check, so Apply uses the latest request
        // whether it runs now or after the viewer reports the controller.
        context.Parameters = parameters;
        if (context.Controller == null)
        {
          // The controller is not set here; OnSnapshotAdded attaches it when the viewer adds the
          // snapshot. MaxTime records when this open was issued.
          myDotTraceViewerApi.OpenSnapshot(fileSystemPath, parameters.Name);
          context.MaxTime = DateTime.UtcNow;
        }
        else
        {
          context.Controller.SelectTab();
        }

        // Apply is queued in both branches. If the controller is still null, every filter call is
        // skipped, and OnSnapshotAdded queues Apply again once the controller arrives.
        myThreading.ExecuteOrQueue(myLifetime, "MonitoringNavigationComponent", context.Apply);
      }
    }

    private void OnSnapshotAdded(AddRemoveIndexEventArgs<ISnapshotControllerApi> snapshot)
    {
      // Removals are ignored. Added snapshots whose path has no context, meaning they were not
      // opened through this component, are ignored as well.
      if (!snapshot.IsAdding)
      {
        return;
      }

      var value = snapshot.Value;

      lock (myLockObject)
      {
        SnapshotContext context;
        if (myContexts.TryGetValue(value.SnapshotPath, out context))
        {
          context.Controller = value;
          myThreading.ExecuteOrQueue(myLifetime, "MonitoringNavigationComponent", context.Apply);
        }
      }
    }

    /// <summary>
    /// Holds the state for one path: when it was last opened, the parameters of the latest request,
    /// and the viewer controller once one is known.
    /// </summary>
    private class SnapshotContext
    {
      public DateTime MaxTime { get; set; }

      public DotTraceParameters Parameters { get; set; }

      public ISnapshotControllerApi Controller { get; set; }

      public void Apply()
      {
        // Each filter call is skipped when the controller or its filters are null. A missing
        // function means all calls.
        Controller?.Filters?.SetMergedFunctionRoot(Parameters.Function ?? FunctionUIDm.AllCalls);
        Controller?.Filters?.SetRangeFilter(Parameters.Range);

        // The SQL flag selects SQL analysis; without it the subject is wall time.
        Controller?.Filters?.SetAnalysisSubjectFilter(
          Parameters.Flags.HasFlag(DotTraceFilterFlags.SqlFilter)
            ? AnalysisSubject.SqlAnalysis
            : AnalysisSubject.WallTime);

        Controller?.Filters?.SetUiFreezeFilter(Parameters.Flags.HasFlag(DotTraceFilterFlags.UiFreezeFilter));
        // The running flag selects the Running thread state; without it the filter is Background.
        Controller?.Filters?.SetThreadStateFilter(
          Parameters.Flags.HasFlag(DotTraceFilterFlags.RunningFilter)
            ? ThreadState.Running
            : ThreadState.Background);
      }
    }
  }

  public class RiderStacktracePresenter : IStacktracePresenter
  {
    public RiderStacktracePresenter(DpaModel model)
    {
      myModel = model;
    }

    public void ShowStacktrace(string title, string stacktrace)
    {
      myModel.ShowStacktrace.Fire(new StacktraceRequest(title, stacktrace));
    }

    private DpaModel myModel;
  }

  public class RiderStatusBarInfoPresenter : IStatusBarInfoPresenter
  {
    public RiderStatusBarInfoPresenter(DpaModel model)
    {
      myModel = model;
    }

    public void SetStatusBar(List<IconModel> icons, string tooltip, int issuesCount, int allocationIssuesCount, int sqlIssuesCount,
      int aspIssuesCount, StatusBarState statusBarState)
    {
      // Each call replaces the whole status bar value instead of updating parts of it.
      myModel.StatusBarInfo.Value = new StatusBarInfo(icons, tooltip, issuesCount, allocationIssuesCount, sqlIssuesCount, aspIssuesCount, statusBarState);
    }

    private DpaModel myModel;
  }

  public class RiderToolWindowActivator : IToolWindowActivator
  {
    public RiderToolWindowActivator(DpaModel dpaModel)
    {
      myDpaModel = dpaModel;
    }

    public void Activate(ToolWindowTab issueToolWindow, JetBrains.ProjectModel.ISolution solution)
    {
      myDpaModel.ActivateToolWindow.Fire(issueToolWindow);
    }

    private DpaModel myDpaModel;
  }
}
