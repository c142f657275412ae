/*
 * Starts an ETW collector process through a process-elevation helper and registers the diagnostic
 * log files of both processes with an optional logs collector. The constructor finds the elevator
 * and collector executables among the DPA files and creates the elevator API. Creation errors are
 * gathered through a callback and thrown together as an AggregateException. RunCollector asks the
 * elevator to start the collector with the prepared parameters and returns the elevator's
 * Connection value. TryCollectLogs registers elevator logs, plus collector logs when a pid is
 * given, and retries once with a short-lived elevator API if the first attempt throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DPA.Core.Util;
using JetBrains.Diagnostics;
using JetBrains.Etw;
using JetBrains.Etw.Param;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Application.Logging.Scenarios;

namespace DPA.Core.DataCollector.Etw
{
  public class EtwCollectorHost : IEtwCollectorHost
  {
    public EtwCollectorHost(
      Lifetime lifetime,
      FileSystemPath logDir,
      ILogsCollector logsCollector = null)
      : this(lifetime, logDir, ProcessElevatorApi.HostLaunchMode.CreateProcess, false, logsCollector)
    {
    }

    public EtwCollectorHost(
      Lifetime lifetime,
      FileSystemPath logDir,
      ProcessElevatorApi.HostLaunchMode collectorHostMode,
      bool tryWaitHostExit,
      ILogsCollector logsCollector = null)
    {
      myLogDir = logDir;
      myLogsCollector = logsCollector;
      // The mask stays null unless trace logging is on. A null mask means the check before the
      // parameter list is filled adds no LoggerMaskParam, so the collector starts with an empty
      // parameter list.
      EtwCollectorLogMask? logMask = new EtwCollectorLogMask?();
      if (ourLogger.IsEnabled(LoggingLevel.TRACE))
        logMask = new EtwCollectorLogMask?(EtwCollectorLogMask.jet_collector_reset_on_ack);
      ourLogger.Trace<ProcessElevatorApi.HostLaunchMode, EtwCollectorLogMask?>("Starting {0} with logmask: {1}", collectorHostMode, logMask);
      var etwFilesList = EtwFiles.GetDpaFiles(JetRuntimeId.ProcessRuntimeId, JetRuntimeId.OSRuntimeId, false, false);
      var errors = new List<Tuple<string, uint>>();
      // First throws InvalidOperationException if no file carries the requested marker. A missing
      // elevator or collector binary therefore fails construction here.
      var elevatorFile = etwFilesList.First(fileInfo => fileInfo.Item3 == EtwFiles.Marker.Elevator);
      var collectorFile = etwFilesList.First(fileInfo => fileInfo.Item3 == EtwFiles.Marker.Host);
      // The mask ends with the current process id. For pid 4242 it becomes
      // "JetBrains.Process.Elevator*4242.log", so only this process's elevator logs are
      // registered.
      if (!logDir.IsEmpty && logsCollector != null)
        logsCollector.RegisterLogFilesByMask(new FilesByMask(logDir, String.Format("JetBrains.Process.Elevator*{0}.log", Process.GetCurrentProcess().Id)));
      // The error callback only appends to the list. The list is checked right after creation, so
      // every reported error surfaces at once. The elevator path joins the directory (Item1) and
      // file name (Item2).
      myProcessElevatorApi = ProcessElevatorApi.Create(
        lifetime, (message, code) => errors.Add(Tuple.Create(message, code)), true, collectorHostMode, default(ProcessElevatorApi.HostDeleteOptions), tryWaitHostExit,
        elevatorFile.Item1 / elevatorFile.Item2, null, logDir);
      if (errors.Any())
        throw new AggregateException(errors.Select(error => new ApplicationException(error.ToString())));
      myCollectorProcessPath = collectorFile.Item1 / collectorFile.Item2;
      myCollectorParams = new List<ICollectorParam>();
      if (logMask.HasValue)
        myCollectorParams.Add(new LoggerMaskParam(logMask.Value));
    }

    public string RunCollector(int timeout)
    {
      try
      {
        // The finally block registers elevator diagnostic files even when elevation throws.
        // CatchWarn logs any failure in that step so it cannot replace the elevation exception.
        myProcessElevatorApi.ElevateProcess(myCollectorProcessPath, EtwLaunchUtils.BuildCommandLine(myCollectorParams), "JetBrains DPA Collector", "JetBrains DPA Collector", timeout);
      }
      finally
      {
        ourLogger.CatchWarn(() =>
        {
          CollectDiagFiles(myLogDir, myLogsCollector, ProcessElevatorApi.DiagnosticFileSource.Elevator, ProcessElevatorApi.DiagnosticFileType.Alive);
        });
      }
      // Connection is read only after ElevateProcess has returned without throwing.
      return myProcessElevatorApi.Connection;
    }

    public void TryCollectLogs(int? collectorPid = null)
    {
      ourLogger.CatchWarn(() =>
      {
        try
        {
          CollectLogs(myProcessElevatorApi);
        }
        catch (Exception exception)
        {
          ourLogger.Warn(exception, "Receive logs failed, retry");

          // The retry uses a separate elevator API with no elevator path. That API lives only
          // until the lifetime definition is disposed at the end of this block. An exception from
          // the retry is absorbed by the outer CatchWarn.
          using var definition = Lifetime.Define("Etw logs collecting");
          {
            var errors = new List<Tuple<string, uint>>();
            var elevatorApi = ProcessElevatorApi.Create(
              definition.Lifetime, (message, code) => errors.Add(Tuple.Create(message, code)), false, ProcessElevatorApi.HostLaunchMode.CreateProcess, default(ProcessElevatorApi.HostDeleteOptions), false, null, null, myLogDir);

            if (errors.Any())
              throw new AggregateException(errors.Select(error => new ApplicationException(error.ToString())));

            CollectLogs(elevatorApi);
          }
        }
      });
      // Elevator logs are always requested. Collector logs of both Alive and Verbose types are
      // requested only when the caller supplies the collector pid.
      void CollectLogs(ProcessElevatorApi processElevatorApi)
      {
        CollectDiagFiles(processElevatorApi, myLogDir, myLogsCollector, ProcessElevatorApi.DiagnosticFileSource.Elevator, ProcessElevatorApi.DiagnosticFileType.Alive);
        if (collectorPid.HasValue)
        {
          CollectDiagFiles(processElevatorApi, myLogDir, myLogsCollector, ProcessElevatorApi.DiagnosticFileSource.CollectorGroup, ProcessElevatorApi.DiagnosticFileType.Alive,
            (uint) collectorPid.Value);
          CollectDiagFiles(processElevatorApi, myLogDir, myLogsCollector, ProcessElevatorApi.DiagnosticFileSource.CollectorGroup, ProcessElevatorApi.DiagnosticFileType.Verbose,
            (uint) collectorPid.Value);
        }
      }
    }

    private void CollectDiagFiles(ProcessElevatorApi processElevatorApi, FileSystemPath logDir, ILogsCollector logsCollector, ProcessElevatorApi.DiagnosticFileSource source,
      ProcessElevatorApi.DiagnosticFileType type, uint pid = 0, uint count = 1)
    {
      // With the defaults, pid is 0 and count is 1, so the query does not target a specific
      // process.
      var dirInfo = processElevatorApi.GetHostDirectories(logDir, source, type, pid,  count, 10000);
      // register ETW log files only if logger has own log files, not created by architecture. Useful for local debugging.
      if (logsCollector != null && dirInfo.Directory.IsNotEmpty)
        logsCollector.RegisterLogFilesByMask(new FilesByMask(dirInfo.Directory, $"{dirInfo.Prefix}*{dirInfo.Pid}.log"));
    }

    /// <summary>
    /// Convenience overload that routes through the API created in the constructor.
    /// </summary>
    private void CollectDiagFiles(FileSystemPath logDir, ILogsCollector logsCollector, ProcessElevatorApi.DiagnosticFileSource source,
      ProcessElevatorApi.DiagnosticFileType type, uint pid = 0, uint count = 1)
    {
      CollectDiagFiles(myProcessElevatorApi, logDir, logsCollector, source, type, pid, count);
    }

    private readonly FileSystemPath myLogDir;
    private readonly ILogsCollector myLogsCollector;
    private static readonly ILogger ourLogger = Logger.GetLogger<EtwCollectorHost>();
    /// <summary>
    /// Created once per host and shared by RunCollector and the first TryCollectLogs attempt.
    /// </summary>
    private readonly ProcessElevatorApi myProcessElevatorApi;
    private readonly FileSystemPath myCollectorProcessPath;
    /// <summary>
    /// Holds at most one LoggerMaskParam, and only when trace logging was enabled at construction.
    /// </summary>
    private readonly List<ICollectorParam> myCollectorParams;
  }
}
