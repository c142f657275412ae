/*
 * Does nothing for any node it is asked about: it descends into every node's interior, never
 * reports completion, and adds no sticky regions. Its methods are virtual, so a subclass can
 * override any one of them.
 */
using JetBrains.RdBackend.Common.Features.StickyLines;
using JetBrains.RdBackend.Common.Features.StickyLines.Processor;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Html.Tree;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.StickyLines.Html
{
  public class HtmlEmptyStickyLinesProcessor : HtmlTreeVisitor<StickyLinesConsumer, bool>, IStickyLinesProcessor
  {
    /// <summary>
    /// Returning true lets the walk reach every nested node, so this processor never cuts a subtree
    /// short.
    /// </summary>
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
