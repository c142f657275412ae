/*
 * Wires the DPA model's protocol calls to session handling: two start handlers, one per kind of
 * session, and a detach handler. Each start handler first opens a statistics session, then
 * resolves the processing scope for the requested build configuration, and then asks that scope to
 * start the session. Every start result, including each failure, carries the statistics activity
 * id, so the caller can correlate it. All three handlers map the configuration to the scope
 * through the same BuildConfigurationInfo helper.
 */
using System;
using System.Threading.Tasks;
using DPA.Core.Assembler;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Processing;
using DPA.Core.Processing.Impl;
using DPA.Core.Session;
using DPA.Core.ShellComponents;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Ide.Core.IdeEvents
{
  /// <summary>
  /// Handles commands from run-monitoring-plugin / Rider.
  /// </summary>
  public class RiderRunMonitor
  {
    private static readonly ILogger ourLog = Logger.GetLogger<RiderRunMonitor>();

    public RiderRunMonitor(Lifetime lifetime, DpaModel dpaModel, ISolutionScope solutionScope,
      ISolutionStatistics statistics)
    {
      // Handles a start in which the process is only registered and suspended, without DPA mode
      // checks or a start timestamp.
      dpaModel.StartSessionWithoutCollector.SetAsync(async (_, args) =>
      {
        var (configurationAndPlatform, isProfiler, exePath, pid, suspendAtStart) = args;
        
        var sessionStatistics = statistics.CreateNewSession();
        sessionStatistics.RunInitiated(isProfiler ? ExecutionType.Profiler : ExecutionType.Debugger, false);

        if (!solutionScope.TryGetProcessingScope(BuildConfigurationInfo(configurationAndPlatform),
          out var processingScope))
        {
          // On a failure the result has zeroed ids and handles, empty collector arguments and an
          // empty detach event name, while still reporting the activity id.
          return new StartSessionWithoutCollectorResult(SessionResult.NoConfiguration,
            new CollectorSessionArgs(0, null, null, null, null, null),
            0, 0, 0, string.Empty, sessionStatistics.Id.ActivityId);
        }

        // Neither DLL injection nor metadata enhancement is required here, and the per-session
        // start timeout applies only to debugger runs.
        var options = new SessionStartOptions(suspendAtStart, requireDllInjectedIfDebug: false,
          isProfiler: isProfiler, requireMetadataEnhancedIfProfiler: false,
          startTimeoutPerSessionInms: !isProfiler, processFilter: null);

        var result = await processingScope.StartSuspendedRunSessionAsync(
          new ProcessInfo(exePath, pid), options, sessionStatistics);

        if (result.StartedSessionInfo is { } startedSessionInfo)
        {
          var handle = startedSessionInfo.Handle;
          // Either handle field becomes 0 when the started session has no handle.
          return new StartSessionWithoutCollectorResult(result.Status.ToSessionResult(), 
            result.StartedSessionInfo.Value.CollectorSessionArgs, 
            (int)startedSessionInfo.SessionId.Value, handle?.Handle ?? 0, handle?.OwnerPid ?? 0,
            startedSessionInfo.DetachEventName, 
            sessionStatistics.Id.ActivityId);
        }

        return new StartSessionWithoutCollectorResult(result.Status.ToSessionResult(),
          new CollectorSessionArgs(0, null, null, null, null, null), 
          0, 0, 0, string.Empty,
          sessionStatistics.Id.ActivityId);
      });

      dpaModel.StartSession.SetAsync(async (_, args) =>
      {
        var (configurationAndPlatform, isProfiler, isDllInjected, suspendAtStart, exePath, pid, startupTimestamp,
          dpaMode, jitEnabled, gcEnabled, eeHandlingEnabled) = args;


        var sessionStatistics = statistics.CreateNewSession();
        sessionStatistics.RunInitiated(ExecutionType.Profiler, true);

        // A DLL-injected process that is not suspended at start is rejected before DPA mode or
        // configuration are checked.
        if (isDllInjected && !suspendAtStart)
        {
          return new StartSessionResult(SessionResult.CantDebugInjectedProcess, 0, sessionStatistics.Id.ActivityId);
        }

        DpaMode dpaModeEnum = DpaModeDetector.ToDpaMode(dpaMode);

        // A numeric jitEnabled gives true when nonzero and false when "0". Unparsable or null text
        // gives null, leaving the choice to the detector.
        var jitEnabledBool = uint.TryParse(jitEnabled, out var jitValue) ? (bool?)(jitValue != 0) : null;
        // Enabled if either flag parses to a nonzero value. For example, gcEnabled "0" with
        // eeHandlingEnabled "1" gives true, and two non-numeric strings give false.
        bool eeHandlingEnabledBool = uint.TryParse(gcEnabled, out var gcEnabledValue) && gcEnabledValue != 0 ||
                                     uint.TryParse(eeHandlingEnabled, out var eeHandlingEnabledValue) && eeHandlingEnabledValue != 0;
        if (!DpaModeDetector.IsDpaEnabled(dpaModeEnum, jitEnabledBool, eeHandlingEnabledBool))
        {
          return new StartSessionResult(SessionResult.DpaIsDisabled, 0, sessionStatistics.Id.ActivityId);
        }

        if (!solutionScope.TryGetProcessingScope(BuildConfigurationInfo(configurationAndPlatform),
          out var processingScope))
        {
          return new StartSessionResult(SessionResult.NoConfiguration, 0, sessionStatistics.Id.ActivityId);
        }

        try
        {
          // Without a timestamp from the caller, it is read from the OS for the pid. A failure
          // there, such as an exited process, is reported as ProcessNotFound.
          if (startupTimestamp == null)
            startupTimestamp = ProcessUtil.GetProcessStartTimestamp((uint)pid).Unwrap();
        }
        catch (Exception e)
        {
          ourLog.Warn(e, $"Can't get ProcessStartTimestamp for pid: {pid}");
          return new StartSessionResult(SessionResult.ProcessNotFound, 0, sessionStatistics.Id.ActivityId);
        }

        var options = new SessionStartOptions(suspendAtStart, requireDllInjectedIfDebug: isDllInjected, isProfiler: isProfiler,
          requireMetadataEnhancedIfProfiler: true, startTimeoutPerSessionInms: true, processFilter: null);

        // The timestamp is a Windows file time, counted in 100-nanosecond ticks since 1601 UTC.
        var startupTime = DateTime.FromFileTimeUtc(startupTimestamp.Value);
        try
        {
          var result = await processingScope.StartSessionAsync(new ProcessInfo(exePath, pid, startupTime), options, sessionStatistics);

          // A session id means success. Otherwise the scope's status is translated into the
          // protocol result.
          return result.SessionId is { } sessionId
            ? new StartSessionResult(SessionResult.Success, (int)sessionId.Value, sessionStatistics.Id.ActivityId) 
            : new StartSessionResult(result.Status.ToSessionResult(), 0, sessionStatistics.Id.ActivityId);
        }
        catch (AggregateException e)          
        {
          ourLog.LogAggregatedException(e);
          return new StartSessionResult(SessionResult.Unknown, 0, sessionStatistics.Id.ActivityId);
        }
        catch (Exception e)
        {
          ourLog.LogException(e);
          return new StartSessionResult(SessionResult.Unknown, 0, sessionStatistics.Id.ActivityId);
        }
      });

      // The detach handler stays subscribed for the lifetime, and the detach task it starts is not
      // awaited.
      dpaModel.DetachSession.Advise(lifetime, (args) =>
      {
        if (solutionScope.TryGetProcessingScope(BuildConfigurationInfo(args.BuildConfigurationId),
          out var processingScope))
        {
          processingScope?.DetachSessionAsync(new SessionId(args.SessionId), args.WillBeDestroyed);
        }
        else
        {
          // An unresolved configuration is only logged, so the detach request has no further
          // effect.
          ourLog.Warn(
            $"can't get processing scope for {BuildConfigurationInfo(args.BuildConfigurationId)}");
        }
      });
    }

    private static BuildConfigurationInfo BuildConfigurationInfo([CanBeNull] RdConfigurationAndPlatform rdConfigurationAndPlatform)
    {
      // The configuration's Uid becomes the build configuration identity, and the display name is
      // built from the same protocol value.
      var id = rdConfigurationAndPlatform.CreateSolutionConfigurationAndPlatform().Uid;
      return new BuildConfigurationInfo()
      {
        Identity = new BuildConfigurationId(id),
        Name = BuildConfigurationNameEx.CreateName(rdConfigurationAndPlatform)
      };
    }
  }
}
