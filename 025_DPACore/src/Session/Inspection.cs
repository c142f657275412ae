using DPA.Core.DataCollector.Dal;
using DPA.Core.DataCollector.Dal.Sql;
using DPA.Core.Model;
using DPA.Core.Model.Session;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;

namespace DPA.Core.Session
{
  /// <summary>
  /// A place in the code that an inspection found doing too much of something in one session: its
  /// stack, and the amount (bytes, count) of that something.
  /// </summary>
  public sealed class Suspicion
  {
    public Suspicion(IssueType type, RuntimeStackTrace runtimeStackTrace, string allocatedTypeName, long totalAmount)
    {
      Type = type;
      RuntimeStackTrace = runtimeStackTrace;
      AllocatedTypeName = allocatedTypeName;
      TotalAmount = totalAmount;
    }

    public IssueType Type { get; }
    public RuntimeStackTrace RuntimeStackTrace { get; }
    public string AllocatedTypeName { get; }
    public long TotalAmount { get; }
  }

  /// <summary>An inspection of a session's events: it reports suspicions, and where it is.</summary>
  public interface IInspection
  {
    ISignal<Suspicion> OnSuspicion { get; }
    IAsyncDataProvider<ProcessingState> ProcessingState { get; }
  }

  /// <summary>The events of a session as the inspections take them.</summary>
  public interface IDataEventsProvider
  {
    /// <summary>An allocation sampled, with the call stack it was made on.</summary>
    ISignal<Impl.Inspections.AllocationTick> OnAllocationTick { get; }

    /// <summary>All events of the session were handed on.</summary>
    ISimpleSignal StreamingFinished { get; }

    /// <summary>A database command starts, with the call stack it starts on.</summary>
    ISignalWithTimestamp<EventWithCallstack<CommandExecuting>> OnCommandExecuting { get; }
    ISignalWithTimestamp<CommandExecuted> OnCommandExecuted { get; }
    /// <summary>A command's reader is done, with the number of records read.</summary>
    ISignalWithTimestamp<CommandDataReaderDisposing> OnCommandDataReaderDisposing { get; }
    /// <summary>A database connection is opened, with the call stack it is opened on.</summary>
    ISignalWithTimestamp<EventWithCallstack<ConnectionOpened>> OnConnectionOpened { get; }
    ISignalWithTimestamp<ConnectionClosed> OnConnectionClosed { get; }
  }
}
