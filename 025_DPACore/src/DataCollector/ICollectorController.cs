using System;
using DPA.Core.Assembler;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using Microsoft.Win32.SafeHandles;

namespace DPA.Core.DataCollector
{
  /// <summary>
  /// The collector as its controllers (ETW, EventPipe) drive it: it streams a process's CLR events,
  /// or the processes that start, into a file the analysis reads, while a lifetime lasts.
  /// </summary>
  public interface ICollectorController
  {
    void CreateProcessSession(Lifetime lifetime, SafeFileHandle streamingFileHandle);
    void CreateClrSession(Lifetime lifetime, IProperty<bool> processTerminating, CollectFlags flags, int targetPid, InterProcessHandle streamingFileHandle);
    void CreateClrSession(Lifetime lifetime, IProperty<bool> processTerminating, CollectFlags flags, int targetPid, int handleOwnerPid, int handle);
    void WriteCancelHeader(int errorCode, int targetPid, int handleOwnerPid, int handle, CollectFlags flags);
    void CollectCollectorLogs();
    void WriteDebuggerBreak(int pid, DateTime timestamp);
    void WriteDebuggerContinue(int pid, DateTime timestamp);
    CollectorControllerMode Mode { get; }
  }

  /// <summary>Whether the collector's host runs, and the controller that drives the collector.</summary>
  public interface ICollectorStatus
  {
    JetBrains.Common.Util.DataPipes.IDataProvider<bool> EtwHostIsRunning { get; }
    JetBrains.Common.Util.DataPipes.IDataProvider<ICollectorController> CollectorController { get; }
    void RunEtwHost();
    void UpdateIsRunning();
    void ScheduleStatusUpdates();
  }
}
