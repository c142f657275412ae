using System;
using DPA.Core.DataCollector;
using DPA.Core.DataCollector.Dal;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace DPA.Core.Session
{
  /// <summary>The solution's usage statistics, as the processing reports them.</summary>
  public interface ISolutionStatistics : IDpaSolutionStatistics
  {
  }

  /// <summary>The usage statistics of one data session.</summary>
  public interface ISessionStatistics
  {
    /// <summary>The process was not monitored, for the given reason.</summary>
    void MonitoringProcessFiltered(MonitoringFilterReason reason);
  }

  /// <summary>The file the collector streams a session's events into.</summary>
  public interface IStreamingStorage
  {
    FileSystemPath StorageFilePath { get; }

    /// <summary>Keeps the file from being deleted while the lifetime lasts.</summary>
    void LockSession(Lifetime lifetime);
  }

  /// <summary>What the collector reports about a session besides its events.</summary>
  public interface IClrDataProvider
  {
    ISignal<SessionStarted> SessionStarted { get; }
    IReadonlyProperty<CollectorSessionStopReason?> StopReason { get; }
    ISignal<LogReport> OnLogReport { get; }
  }

  /// <summary>The runtime events of a session, in the order they happened.</summary>
  public interface IClrEvents
  {
    /// <summary>The rundown (the methods and modules loaded before the session) was read.</summary>
    ISignal<JetBrains.Core.Unit> RundownFinished { get; }

    /// <summary>All events of the session were read.</summary>
    ISignal<JetBrains.Core.Unit> EventsFinished { get; }
  }
}
