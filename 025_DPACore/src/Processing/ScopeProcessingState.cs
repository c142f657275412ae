using DPA.Core.Model;
using JetBrains.Common.Util.DataPipes;

namespace DPA.Core.Processing
{
  /// <summary>
  /// Where the processing of a build configuration's issues is, as the IDE shows it: initializing
  /// until the analysis reports a state, then the state it reports.
  /// </summary>
  public class ScopeProcessingState
  {
    private readonly IDataController<ProcessingState> myState = DataProviders.Create(ProcessingState.Initializing);

    public IDataProvider<ProcessingState> State => myState;

    public void SetState(ProcessingState state) => myState.Value = state;
  }
}
