/*
 * Receives profiler events for a coverage session and forwards them to the connected Rd client.
 * Each handler logs the event, then queues its work on the scheduler, so the model's signals fire
 * there rather than on the calling thread. The queued work first checks that the model is
 * connected. Snapshots that arrive with no client connected are deleted through the snapshot
 * manager, while logs and alerts are simply dropped. When profiling finishes, the handler asks the
 * host to shut down.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.dotCover.DataAccess.SnapshotCore.Dal.Interface;
using JetBrains.dotCover.Shared.DotCoverHost;
using JetBrains.dotCover.UnityService.RdModel.Host;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Identities;
using JetBrains.Profiler.Profile;
using JetBrains.Profiler.Snapshot.Interface.Storage;
using JetBrains.ProfilingInstance;
using JetBrains.Util;
using JetBrains.Util.Logging;
using AlertEventArgs = JetBrains.Profiler.Profile.AlertEventArgs;

namespace JetBrains.dotCover.UnityService
{
  internal class UnityCoverageResultsHandler : IProfilerResultsHandler
  {
    [NotNull] private static readonly ILogger ourLogger = Logger.GetLogger("UnityCoverageResultsHandler");

    [NotNull] private readonly ICoverageSnapshotManager myCoverageSnapshotManager;
    [NotNull] private readonly IDotCoverHost myHost;
    [NotNull] private readonly DotCoverUnityServiceModel myServiceModel;
    [NotNull] private readonly IScheduler myScheduler;

    public UnityCoverageResultsHandler([NotNull] IDotCoverHost host,
                                       [NotNull] DotCoverUnityServiceModel serviceModel,
                                       [NotNull] IScheduler scheduler)
    {
      myHost = host;
      // The snapshot manager is resolved once, here, so the host's container must already hold it
      // when the handler is built.
      myCoverageSnapshotManager = host.GetContainer().GetComponent<ICoverageSnapshotManager>();
      myServiceModel = serviceModel;
      myScheduler = scheduler;
    }

    #region IProfilerResultsHandler implementation

    public void OnHostAlert(AlertEventArgs args)
    {
      ourLogger.Verbose("HostAlert event received ({0}): {1}", args.Severity, args.Message);
      OnAlert(args.Message, args.Severity);
    }

    public void OnCoreAlert(AlertEventArgs args, int processId, string executable)
    {
      ourLogger.Verbose("CoreAlert event received ({0}): {1}", args.Severity, args.Message);
      // Core alerts take the same path as host alerts; the process id and executable are not used.
      OnAlert(args.Message, args.Severity);
    }

    public void OnCoreConnected(CoreIdentity coreIdentity, ProfileeProcessInfo profileeProcessInfo)
    {
    }

    public void OnLogDone(LogDoneEventArgs args, ProfileeProcessInfo processInfo)
    {
      ourLogger.Verbose("LogDone event received (source={0}): {1}", args.LogSource, args.LogFile);
      myScheduler.Queue(() =>
      {
        ourLogger.Verbose("Processing log file: {0}", args.LogFile);
        try
        {
          // Maybe.ValueOrDefault yields false while the connection state has no value, so nothing
          // is sent until a client has connected.
          if (!myServiceModel.Connected.Maybe.ValueOrDefault)
            return;
          myServiceModel.LogDone(args.LogFile.FullPath);
          ourLogger.Verbose("Log file passed to Rider: {0}", args.LogFile);
        }
        catch (Exception e)
        {
          // Errors are only logged, so an exception never escapes the queued action.
          ourLogger.Error(e, "Failed to process log file: {0}", args.LogFile);
        }
      });
    }

    public void OnSnapshotDone(SnapshotDoneEventArgs args, ProfileeProcessInfo processInfo)
    {
      ourLogger.Verbose("SnapshotDone event received: {0}", args.IndexFile);
      myScheduler.Queue(() =>
      {
        ourLogger.Verbose("Processing coverage snapshot: {0}", args.IndexFile);
        try
        {
          // A connected client receives the full path of the snapshot index file.
          if (myServiceModel.Connected.Maybe.ValueOrDefault)
          {
            myServiceModel.SnapshotDone(args.IndexFile.FullPath);
            ourLogger.Verbose("Coverage snapshot passed to Rider: {0}", args.IndexFile);
          }
          else
          {
            // With no client to receive it, the snapshot is removed through the manager, using a
            // descriptor built from its index file.
            myCoverageSnapshotManager.TryDelete(new FileSystemStorageDescriptor(args.IndexFile));
            ourLogger.Verbose("Coverage snapshot deleted: {0}", args.IndexFile);
          }
        }
        catch (Exception e)
        {
          ourLogger.Error(e, "Failed to process coverage snapshot: {0}", args.IndexFile);
        }
      });
    }

    public void OnProfilingFinished(ExitCodeGetter exitCodeGetter)
    {
      ourLogger.Verbose("ProfilingFinished event received");
      // Unlike the other events, this runs directly rather than through the scheduler, so shutdown
      // is requested as soon as the event arrives.
      myHost.RequestShutdown();
    }

    #endregion

    private void OnAlert(string message, AlertSeverity severity)
    {
      // Message and severity are captured by the closure and only converted when the queued action
      // runs.
      myScheduler.Queue(() =>
      {
        ourLogger.Verbose("Processing alert event ({0}): {1}", severity, message);
        try
        {
          if (!myServiceModel.Connected.Maybe.ValueOrDefault)
            return;
          // Only AlertSeverity.Error maps to error; any other severity value is sent as warning.
          var alertSeverity = severity == AlertSeverity.Error
            ? AlertEventSeverity.error
            : AlertEventSeverity.warning;
          myServiceModel.Alert(new RdModel.Host.AlertEventArgs(message, alertSeverity));
          ourLogger.Verbose("Alert event passed to Rider");
        }
        catch (Exception e)
        {
          ourLogger.Error(e, "Failed to process alert event");
        }
      });
    }
  }
}
