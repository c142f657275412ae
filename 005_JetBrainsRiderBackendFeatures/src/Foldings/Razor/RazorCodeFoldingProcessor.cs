/*
 * Produces folds for Razor markup and, through the base visitor, for HTML. Every fold is added
 * only when its range spans more than one line. A fold is added for each multi-line Razor
 * statement or code block, and for each run of Razor comments or of @using imports; each Visit
 * method returns true only when it adds a fold. The constructor's flag picks which HTML processor
 * the base visitor receives. The factory always passes false, so HTML nodes go to
 * HtmlCodeFoldingProcessorBase rather than HtmlCodeFoldingProcessor.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Rider.Backend.Features.Foldings.Html;
using JetBrains.MelbeTra.Daemon.CodeFolding;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Html.Tree;
using JetBrains.MelbeTra.Psi.Razor;
using JetBrains.MelbeTra.Psi.Razor.Tree;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.Foldings.Razor
{
  /// <summary>
  /// Adds nothing to RiderDefaultFoldingNamesProvider; it only gives Razor a names provider type of
  /// its own.
  /// </summary>
  public class RazorCodeFoldingNamesProvider : RiderDefaultFoldingNamesProvider {}

  internal class RazorCodeFoldingProcessor : RazorTreeVisitor<FoldingHighlightingConsumer, bool>, ICodeFoldingProcessor
  {
    public RazorCodeFoldingProcessor(bool processHtmlElements) :
      base(CreateBaseProcessor(processHtmlElements))
    { }


    public bool InteriorShouldBeProcessed(ITreeNode element, FoldingHighlightingConsumer context)
    {
      // The children of an import are not walked; folding happens only at the import node.
      return !(element is IRazorNamespaceImport);
    }

    public bool IsProcessingFinished(FoldingHighlightingConsumer context)
    {
      return false;
    }

    public void ProcessBeforeInterior(ITreeNode element, FoldingHighlightingConsumer context)
    {
      // Nodes are visited by this processor; Razor nodes reach the Visit overrides and HTML nodes
      // fall through to the base visitor.
      if (element is IHtmlTreeNode htmlTreeNode)
        htmlTreeNode.AcceptVisitor(this, context);
    }

    public void ProcessAfterInterior(ITreeNode element, FoldingHighlightingConsumer context)
    {
    }


    public override bool VisitRazorStatement(IRazorStatement node, FoldingHighlightingConsumer context)
    {
      var razorStatementRange = node.GetDocumentRange();
      if (!CodeFoldingUtil.HasNewLine(razorStatementRange))
        return false;
      context.AddDefaultPriorityFolding("MelbeTra Razor Code Folding", razorStatementRange, "@...");

      return true;
    }

    public override bool VisitRazorComment(IRazorComment node, FoldingHighlightingConsumer context)
    {
      var next = node.SkipRightWhitespaceTokens();
      // In a run of comments separated only by whitespace, only the last one adds a fold, so the
      // run yields one fold rather than one per comment.
      if (next is IRazorComment)
        return false;

      // The range for the whole run is computed starting from this last comment.
      var rangeForListOfSimilarTreeNodes = CodeFoldingUtil.GetRangeForListOfSimilarTreeNodes<IRazorComment>(node);
      if (!CodeFoldingUtil.HasNewLine(rangeForListOfSimilarTreeNodes))
        return false;

      context.AddDefaultPriorityFolding("MelbeTra Comments Folding", rangeForListOfSimilarTreeNodes, "@*...*@");

      return true;
    }

    public override bool VisitRazorNamespaceImport(IRazorNamespaceImport node, FoldingHighlightingConsumer context)
    {
      var next = node.SkipRightWhitespaceTokens();
      // As with comments, only the last import in a run adds the fold covering the whole run.
      if (next is IRazorNamespaceImport)
        return false;

      var importsStart = CodeFoldingUtil.GetRangeForListOfSimilarTreeNodes<IRazorNamespaceImport>(node);
      // Trims the length of "@using " (7 characters) off the start, so the first directive's
      // keyword stays visible; for example, a run at 0..80 is folded over 7..80.
      importsStart = importsStart.TrimLeft("@using ".Length);
      // The newline test runs after the trim, so a run that spans one line gets no fold.
      if (!CodeFoldingUtil.HasNewLine(importsStart))
        return false;

      context.AddDefaultPriorityFolding("MelbeTra Imports Folding", importsStart, "...");
      return true;
    }

    public override bool VisitRazorCode(IRazorCode node, FoldingHighlightingConsumer context)
    {
      // A null node adds no fold.
      if (node == null)
        return false;
      var razorCodeRange = node.GetDocumentRange();
      if (!CodeFoldingUtil.HasNewLine(razorCodeRange))
        return false;
      context.AddDefaultPriorityFolding("MelbeTra Razor Code Folding", razorCodeRange, @"@{...}");
      return true;
    }


    public static HtmlCodeFoldingProcessorBase CreateBaseProcessor(bool processHtmlElements)
    {
      // Passing false gives the plain HtmlCodeFoldingProcessorBase; passing true gives
      // HtmlCodeFoldingProcessor.
      return !processHtmlElements ? new HtmlCodeFoldingProcessorBase() : new HtmlCodeFoldingProcessor();
    }
  }

  [Language(typeof(RazorLanguage))]
  internal class RazorCodeFoldingProcessorFactory : HtmlCodeFoldingProcessorFactory
  {
    /// <summary>
    /// ProcessHtmlElements is always false here, so this factory always builds the processor with
    /// the plain HTML base.
    /// </summary>
    public override ICodeFoldingProcessor CreateProcessor() { return new RazorCodeFoldingProcessor(ProcessHtmlElements); }
    public bool ProcessHtmlElements => false;
  }


  [ZoneMarker]
  class ZoneMarker : IRequire<ILanguageRazorZone> { }
}
