using DPA.Core.Model;
using DPA.Core.Processing;
using JetBrains.Common.Util.DataPipes;

namespace DPA.Core.Presentation.Impl
{
  /// <summary>
  /// The editor's highlighting of the issues ready to be shown; its state follows theirs, so the
  /// highlightings are ready once the issues are.
  /// </summary>
  public class HighlightingService
  {
    public HighlightingService(IReadyIssuesProvider readyIssuesProvider)
    {
      State = readyIssuesProvider.State;
    }

    public IDataProvider<ProcessingState> State { get; }
  }
}
