/*
 * Produces code-folding regions for XML trees. The folding driver hands every node to this
 * processor, which passes XML nodes to the matching Visit overload, and each overload adds at most
 * one folding to the shared consumer. Only elements whose text spans more than one line fold. Tags
 * fold from the end of the start-tag name to the start of the footer's last token, or of the
 * header's last token when there is no footer. Comments fold whole.
 */
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Daemon.CodeFolding;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Xml.Impl;
using JetBrains.MelbeTra.Psi.Xml.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Foldings.Xml
{
  public class XmlCodeFoldingProcessor : XmlTreeVisitor<FoldingHighlightingConsumer, bool>, ICodeFoldingProcessor
  {
    public bool InteriorShouldBeProcessed(ITreeNode element, FoldingHighlightingConsumer context)
    {
      // Always descends, so tags and comments nested at any depth are visited.
      return true;
    }

    public bool IsProcessingFinished(FoldingHighlightingConsumer context)
    {
      // Never stops early; the whole tree is scanned.
      return false;
    }

    /// <summary>
    /// Non-XML nodes are skipped, and the visitor's bool result is discarded.
    /// </summary>
    public void ProcessBeforeInterior(ITreeNode element, FoldingHighlightingConsumer context)
    {
      (element as IXmlTreeNode)?.AcceptVisitor(this, context);
    }

    public void ProcessAfterInterior(ITreeNode element, FoldingHighlightingConsumer context)
    {
    }

    public override bool Visit(IXmlTag node, FoldingHighlightingConsumer context)
    {
            if (!node.GetDocumentRange().HasNewLine())
                return false;
            var start =
                node.Header.Name.GetDocumentEndOffset();
            var end =
                node.Footer?.EndNode.GetDocumentStartOffset() ?? node.Header.EndNode.GetDocumentStartOffset();
            var range = new DocumentRange(start, end);
            context.AddDefaultPriorityFolding("MelbeTra Tags Folding", range, "...");
            return true;
  }

    public override bool Visit(IXmlCommentNode htmlComment, FoldingHighlightingConsumer context)
    {
      var range = htmlComment.GetDocumentRange();
      if (!range.HasNewLine())
        return false;
      context.AddDefaultPriorityFolding("MelbeTra Comments Folding", range, "<!--...-->");
      return true;
    }
  }
}
