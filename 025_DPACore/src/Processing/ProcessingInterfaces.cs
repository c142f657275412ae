using DPA.Core.DataCollector;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DataFlow;

namespace DPA.Core.Processing
{
  /// <summary>The issues that pass the user's filters, thresholds and inspection switches.</summary>
  public interface IIssuesFilterService
  {
    IDictionaryEvents<IssueId, Issue> ActualIssues { get; }
    IDataProvider<ProcessingState> State { get; }
  }

  /// <summary>The issues ready to be shown: filtered, not excluded and not outdated.</summary>
  public interface IReadyIssuesProvider
  {
    IDictionaryEvents<IssueId, Issue> ActualIssues { get; }
    IDataProvider<ProcessingState> State { get; }

    /// <summary>Hides the issue until it occurs again.</summary>
    void OutdateIssue(IssueId issueId);
  }

  /// <summary>What the user may pick from when filtering: the processes analysed so far.</summary>
  public interface ICompletionSource
  {
    IReadonlyCollectionEvents<string> LaunchedProcesses { get; }
  }

  /// <summary>The controller's signals about sessions.</summary>
  public interface ISessionSignals
  {
    /// <summary>A session could not start, for the given reason.</summary>
    ISignal<CollectorSessionStopReason> SessionStartErrorSignal { get; }
  }

  public class SessionSignals : ISessionSignals
  {
    public ISignal<CollectorSessionStopReason> SessionStartErrorSignal { get; } = new Signal<CollectorSessionStopReason>();
  }
}
