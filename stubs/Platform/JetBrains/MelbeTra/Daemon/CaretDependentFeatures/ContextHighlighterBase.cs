// Stand-in for the vendor platform's ContextHighlighterBase: a highlighter of the caret's context,
// whose action collects its highlightings for a range of a document while the lifetime lives.
using System;
using JetBrains.MelbeTra.Psi.DataContext;

namespace JetBrains.MelbeTra.Daemon.CaretDependentFeatures
{
  public abstract class ContextHighlighterBase
  {
    /// <summary>The highlightings that the last run of the action collected.</summary>
    public HighlightingsConsumer Consumer { get; private set; }

    protected abstract void CollectHighlightings(IPsiDocumentRangeView psiDocumentRangeView, HighlightingsConsumer consumer);

    public Action GetDataProcessAction(HighlightingProlongedLifetime prolongedLifetime, IPsiDocumentRangeView psiDocumentRangeView) => () =>
    {
      if (prolongedLifetime.Lifetime.IsNotAlive) return;
      var consumer = new HighlightingsConsumer();
      CollectHighlightings(psiDocumentRangeView, consumer);
      Consumer = consumer;
    };
  }
}
