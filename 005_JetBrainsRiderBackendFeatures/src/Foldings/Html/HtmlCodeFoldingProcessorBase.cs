using JetBrains.MelbeTra.Daemon.CodeFolding;
using JetBrains.MelbeTra.Psi.Html.Tree;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.Foldings.Html
{
  /// <summary>
  /// Walks the whole HTML tree and hands each HTML node to its visit; it folds nothing itself, so a
  /// language that keeps its HTML elements unfolded uses it as is and folds only its own nodes.
  /// </summary>
  public class HtmlCodeFoldingProcessorBase : HtmlTreeVisitor<FoldingHighlightingConsumer, bool>, ICodeFoldingProcessor
  {
    public bool InteriorShouldBeProcessed(ITreeNode element, FoldingHighlightingConsumer context) => true;

    public bool IsProcessingFinished(FoldingHighlightingConsumer context) => false;

    public void ProcessBeforeInterior(ITreeNode element, FoldingHighlightingConsumer context)
    {
      if (element is IHtmlTreeNode htmlNode)
        htmlNode.AcceptVisitor(this, context);
    }

    public void ProcessAfterInterior(ITreeNode element, FoldingHighlightingConsumer context)
    {
    }
  }
}
