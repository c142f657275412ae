/*
 * Adds code foldings for ASP.NET markup, each with a fixed placeholder: comments, render blocks
 * and substitutions. Directive-style web attribute containers are folded by the base HTML
 * processor chosen at construction. The folding pass descends into every node and never stops
 * early. Only HTML tree nodes are visited, and the bool returned by AddTreeNodeFolding is
 * discarded there. The factory registered for the ASP language always passes false, so the base is
 * EmptyAspHtmlCodeFoldingProcessor rather than the HtmlCodeFoldingProcessor-derived variant.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Daemon.CodeFolding;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Asp;
using JetBrains.MelbeTra.Psi.Asp.Tree;
using JetBrains.MelbeTra.Psi.Html.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Web;
using JetBrains.MelbeTra.Psi.Web.Tree;
using JetBrains.Rider.Backend.Features.Foldings.Html;

namespace JetBrains.Rider.Backend.Features.Foldings.Asp
{
  internal class AspCodeFoldingProcessor : AspTreeVisitor<FoldingHighlightingConsumer, bool>, ICodeFoldingProcessor
  {
    public AspCodeFoldingProcessor(bool processHtmlElements)
      : base(CreateBaseProcessor(processHtmlElements))
    {
    }

    public bool InteriorShouldBeProcessed(ITreeNode element, FoldingHighlightingConsumer context)
    {
      return true;
    }

    public bool IsProcessingFinished(FoldingHighlightingConsumer context)
    {
      return false;
    }

    public void ProcessBeforeInterior(ITreeNode element, FoldingHighlightingConsumer context)
    {
      var htmlNode = element as IHtmlTreeNode;
      // Nodes that are not IHtmlTreeNode are skipped, and no folding is added for them here.
      htmlNode?.AcceptVisitor(this, context);
    }

    public void ProcessAfterInterior(ITreeNode element, FoldingHighlightingConsumer context)
    {
    }

    public override bool VisitAspComment(IAspComment node, FoldingHighlightingConsumer context)
    {
      return context.AddTreeNodeFolding("MelbeTra Comments Folding", node, "<%-- ... --%>");
    }

    public override bool VisitAspRenderBlock(IAspRenderBlock node, FoldingHighlightingConsumer context)
    {
      return context.AddTreeNodeFolding("MelbeTra ASP.NET Render Block Folding", node, "<% ... %>");
    }

    public override bool VisitAspSubstitution(IAspSubstitution node, FoldingHighlightingConsumer context)
    {
      return context.AddTreeNodeFolding("MelbeTra ASP.NET Substitution Folding", node, "<%$ ... %>");
    }

    /// <summary>
    /// Passing true gives the variant derived from HtmlCodeFoldingProcessor, and false gives one
    /// built on HtmlCodeFoldingProcessorBase. Both fold web attribute containers as "&lt;%@ ...
    /// %&gt;".
    /// </summary>
    public static HtmlCodeFoldingProcessorBase CreateBaseProcessor(bool processHtmlElements)
    {
      if (processHtmlElements)
        return new AspHtmlCodeFoldingProcessor();

      return new EmptyAspHtmlCodeFoldingProcessor();
    }
  }

  internal class AspHtmlCodeFoldingProcessor : HtmlCodeFoldingProcessor
  {
    public override bool VisitWebAttributeContainer<TAttribute>(IWebAttributeContainer<TAttribute> node, FoldingHighlightingConsumer context)
    {
      return context.AddTreeNodeFolding("MelbeTra ASP.NET Web Container Folding", node, "<%@ ... %>");
    }
  }

  internal class EmptyAspHtmlCodeFoldingProcessor : HtmlCodeFoldingProcessorBase
  {
    public override bool VisitWebAttributeContainer<TAttribute>(
      IWebAttributeContainer<TAttribute> node, FoldingHighlightingConsumer context)
    {
      return context.AddTreeNodeFolding("MelbeTra ASP.NET Web Container Folding", node, "<%@ ... %>");
    }
  }

  [LanguageAttribute(typeof(AspLanguage), Instantiation.DemandAnyThread)]
  internal class AspCodeFoldingProcessorFactory : HtmlCodeFoldingProcessorFactory
  {
    public override ICodeFoldingProcessor CreateProcessor()
    {
      return new AspCodeFoldingProcessor(ProcessHtmlElements);
    }

    /// <summary>
    /// CreateProcessor reads this member, which is always false.
    /// </summary>
    public bool ProcessHtmlElements => false;
  }

  public class AspNetCodeFoldingNamesProvider : RiderDefaultFoldingNamesProvider
  {
  }


  /// <summary>
  /// Ties the types in this namespace to the ASP language zone.
  /// </summary>
  [JetBrains.Application.BuildScript.Application.Zones.ZoneMarker]
  internal class ZoneMarker : JetBrains.Application.BuildScript.Application.Zones.IRequire<JetBrains.MelbeTra.Psi.Asp.ILanguageAspZone> { }
}
