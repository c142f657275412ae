/*
 * Collects sticky-scroll regions for Razor documents by acting as a visitor over the tree. Each
 * node passed to ProcessBeforeInterior is dispatched into this visitor when it is an HTML-tree
 * node. Razor statements and code blocks that span more than one line become regions in the
 * consumer. Other HTML nodes fall to the empty HTML processor given to the base. Interiors of
 * namespace imports are skipped, and the walk is never reported as finished.
 */
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Daemon.CodeFolding;
using JetBrains.MelbeTra.Feature.Services.StickyLines.Processor;
using JetBrains.MelbeTra.Psi.Html.Tree;
using JetBrains.MelbeTra.Psi.Razor;
using JetBrains.MelbeTra.Psi.Razor.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Backend.Features.StickyLines.Html;

namespace JetBrains.Rider.Backend.Features.StickyLines.Razor
{
  public class RazorStickyLinesProcessor : RazorTreeVisitor<StickyLinesConsumer, bool>, IStickyLinesProcessor
  {
    /// <summary>
    /// The empty HTML processor handles plain HTML nodes, so they add no regions.
    /// </summary>
    public RazorStickyLinesProcessor()
      : base(new HtmlEmptyStickyLinesProcessor())
    {
    }

    public bool InteriorShouldBeProcessed(ITreeNode element, StickyLinesConsumer context)
    {
      // Returning false for namespace imports keeps their child nodes from being processed.
      return !(element is IRazorNamespaceImport);
    }

    public bool IsProcessingFinished(StickyLinesConsumer context)
    {
      return false;
    }

    public void ProcessBeforeInterior(ITreeNode element, StickyLinesConsumer context)
    {
      // Razor nodes reach the Razor visit methods; HTML nodes pass through to the base visitor.
      if (element is IHtmlTreeNode htmlTreeNode)
        htmlTreeNode.AcceptVisitor(this, context);
    }

    public void ProcessAfterInterior(ITreeNode element, StickyLinesConsumer context)
    {
    }

    public override bool VisitRazorStatement(IRazorStatement node, StickyLinesConsumer context)
    {
      var documentRange = node.GetDocumentRange();
      // Single-line statements add nothing; the result tells whether a region was added.
      if (!documentRange.HasNewLine())
        return false;
      context.AddStickyScrollRegion(documentRange, null);
      return true;
    }

    public override bool VisitRazorCode(IRazorCode node, StickyLinesConsumer context)
    {
      // A null node adds no region and returns false, like a single-line block.
      if (node == null)
        return false;
      var documentRange = node.GetDocumentRange();
      if (!documentRange.HasNewLine())
        return false;
      context.AddStickyScrollRegion(documentRange, null);
      return true;
    }
  }
}
