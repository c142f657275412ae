/*
 * Collects sticky-scroll regions for Razor files. For each node given to ProcessBeforeInterior,
 * HTML-tree nodes are dispatched into this visitor. Its Razor statement and code overrides record
 * the node's document range as a region when that range spans more than one line. The walk never
 * ends early and skips only the inside of namespace imports.
 */
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Daemon.CodeFolding;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Html.Tree;
using JetBrains.MelbeTra.Psi.Razor;
using JetBrains.MelbeTra.Psi.Razor.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Backend.Features.StickyLines.Html;
using JetBrains.RdBackend.Common.Features.StickyLines;
using JetBrains.RdBackend.Common.Features.StickyLines.Processor;

namespace JetBrains.Rider.Backend.Features.StickyLines.Razor
{
  public class RazorStickyLinesProcessor : RazorTreeVisitor<StickyLinesConsumer, bool>,
    IStickyLinesProcessor
  {
    /// <summary>
    /// The empty HTML processor is handed to the base visitor for nodes that this class does not
    /// override.
    /// </summary>
    public RazorStickyLinesProcessor() : base(new HtmlEmptyStickyLinesProcessor())
    {
    }

    public bool InteriorShouldBeProcessed(ITreeNode element, StickyLinesConsumer context)
    {
      // Children of a namespace import are not visited, so nothing inside an import can become a
      // region.
      return !(element is IRazorNamespaceImport);
    }

    /// <summary>
    /// Always false, so the whole tree is processed.
    /// </summary>
    public bool IsProcessingFinished(StickyLinesConsumer context)
    {
      return false;
    }

    public void ProcessBeforeInterior(ITreeNode element, StickyLinesConsumer context)
    {
      // Razor nodes reach the Visit overrides; HTML nodes pass through to the base visitor, which
      // adds no regions.
      if (element is IHtmlTreeNode htmlNode)
        htmlNode.AcceptVisitor(this, context);
    }

    public void ProcessAfterInterior(ITreeNode element, StickyLinesConsumer context)
    {
    }

    public override bool VisitRazorStatement(IRazorStatement node, StickyLinesConsumer context)
    {
      var nodeDocumentRange = node.GetDocumentRange();
      // A statement on a single line adds no region and returns false; one spanning two lines adds
      // its full range.
      if (!CodeFoldingUtil.HasNewLine(nodeDocumentRange)) return false;
      context.AddStickyScrollRegion(nodeDocumentRange);
      return true;
    }

    public override bool VisitRazorCode(IRazorCode node, StickyLinesConsumer context)
    {
      // A null node adds nothing and returns false before its range is read.
      if (node is null) return false;
      
      var nodeDocumentRange = node.GetDocumentRange();
      if (!CodeFoldingUtil.HasNewLine(nodeDocumentRange)) return false;
      context.AddStickyScrollRegion(nodeDocumentRange);
      return true;
    }
  }
}
