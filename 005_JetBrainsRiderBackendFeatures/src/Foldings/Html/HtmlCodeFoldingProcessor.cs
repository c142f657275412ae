using JetBrains.MelbeTra.Daemon.CodeFolding;
using JetBrains.MelbeTra.Psi.Html.Tree;

namespace JetBrains.Rider.Backend.Features.Foldings.Html
{
  /// <summary>
  /// Folds the HTML elements and comments that span more than one line.
  /// </summary>
  public class HtmlCodeFoldingProcessor : HtmlCodeFoldingProcessorBase
  {
    public override bool VisitTag(IHtmlTag node, FoldingHighlightingConsumer context)
    {
      return context.AddTreeNodeFolding("MelbeTra Tags Folding", node, "...");
    }

    public override bool VisitComment(IHtmlCommentNode node, FoldingHighlightingConsumer context)
    {
      return context.AddTreeNodeFolding("MelbeTra Comments Folding", node, "<!--...-->");
    }
  }
}
