/*
 * A sticky-lines processor for HTML trees that does nothing: it walks into every node's interior,
 * never reports itself finished, and adds no regions before or after any node.
 */
using JetBrains.MelbeTra.Feature.Services.StickyLines.Processor;
using JetBrains.MelbeTra.Psi.Html.Tree;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.StickyLines.Html
{
  public class HtmlEmptyStickyLinesProcessor : HtmlTreeVisitor<StickyLinesConsumer, bool>, IStickyLinesProcessor
  {
    public virtual bool InteriorShouldBeProcessed(ITreeNode element, StickyLinesConsumer context)
    {
      return true;
    }

    public virtual bool IsProcessingFinished(StickyLinesConsumer context)
    {
      return false;
    }

    public virtual void ProcessBeforeInterior(ITreeNode element, StickyLinesConsumer context)
    {
    }

    public virtual void ProcessAfterInterior(ITreeNode element, StickyLinesConsumer context)
    {
    }
  }
}
