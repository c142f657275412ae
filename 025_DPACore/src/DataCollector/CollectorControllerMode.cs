using System.Threading.Tasks;
using DPA.Core.Assembler;
using DPA.Core.Processing;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using Microsoft.Win32.SafeHandles;

namespace DPA.Core.DataCollector;

/// <summary>
/// Codes other than Unknown sit in one block from 16001 upward; the values may cross process
/// boundaries, so existing numbers must stay fixed.
/// </summary>
public enum CollectorSessionStopReason
{
  Unknown = 0,
  EtwHostTerminationCommandReceived = 16001,
  EtwHostDisconnected = 16002,
  EtwCollectorClientStopped = 16003,
  EtwCollectorStopped = 16004,
  MonitoringProcessExited = 16005,
  DpaDisabledForProcess = 16006,
  ProcessUnderProfiling = 16007,
  CantGetEnvironmentVariables = 16008,
  EmulatedProcessX64_ARM64 = 16009,
  NoProcessForRequestedPid = 16010,
  Profiler = 16011,
  CallTreeSizeLimitExceeded = 16012,
  RuntimeSectionSizeLimitExceeded = 16013
}

/// <summary>
/// Interface for asynchronous data collector controller operations
/// </summary>
public interface IAsyncCollectorController
{
  /// <summary>
  /// Creates a new process session with the specified parameters
  /// </summary>
  /// <param name="lifetime">Lifetime for the session</param>
  /// <param name="streamingFileHandle">Handle to the streaming file</param>
  /// <param name="stopReason">Property indicating the reason for stopping</param>
  /// <returns>Task</returns>
  Task CreateProcessSessionAsync(Lifetime lifetime, [NotNull] SafeFileHandle streamingFileHandle, IReadonlyProperty<CollectorSessionStopReason> stopReason);

  /// <summary>
  /// Creates a new CLR session with the specified parameters
  /// </summary>
  /// <param name="lifetime">Lifetime for the session</param>
  /// <param name="processTerminating">Property indicating whether the process is terminating</param>
  /// <param name="stopReason">Property indicating the reason for stopping</param>
  /// <param name="collectorParameters">Collector parameters</param>
  /// <param name="targetPid">Target process ID</param>
  /// <param name="streamingFileHandle">Streaming file handle</param>
  /// <param name="debuggerWorkerPid">Debugger worker process ID (nullable)</param>
  /// <param name="limitSnapshotSize">Flag whether to limit snapshot size (larger snapshots will be written in the limited form)</param>
  /// <returns>Task</returns>
  Task CreateClrSessionAsync(Lifetime lifetime, IReadonlyProperty<bool> processTerminating, IReadonlyProperty<CollectorSessionStopReason> stopReason,
    CollectorParameters collectorParameters, int targetPid, InterProcessHandle streamingFileHandle, uint? debuggerWorkerPid, bool limitSnapshotSize);

  /// <summary>
  /// Overload that takes the streaming file as a raw handle number plus the pid of the process
  /// owning it, instead of an InterProcessHandle.
  /// </summary>
  Task CreateClrSessionAsync(Lifetime lifetime, IReadonlyProperty<bool> processTerminating, IReadonlyProperty<CollectorSessionStopReason> stopReason,
    CollectorParameters collectorParameters, int targetPid, int handleOwnerPid, int handle, uint? debuggerWorkerPid, bool limitSnapshotSize);

  /// <summary>
  /// Aborts collection for targetPid, reporting errorCode; the file handle is named by owner pid
  /// and handle value.
  /// </summary>
  Task AbortCollectingAsync(int errorCode, int targetPid, int handleOwnerPid, int handle, CollectFlags flags);

  /// <summary>
  /// Gets the collector controller mode
  /// </summary>
  CollectorControllerMode Mode { get; }

  /// <summary>
  /// Property indicating whether the controller is available
  /// </summary>
  JetBrains.DataFlow.IProperty<bool> IsAvailable { get; }

  /// <summary>
  /// Property indicating whether the controller is stopped
  /// </summary>
  IReadonlyProperty<bool> IsStopped { get; }
}
