/*
 * Adds a folding with the placeholder "<%@ ... %/>" for every IAsxxMainDirective node the folding
 * pass reaches, and ignores all other nodes. It asks for every interior to be visited and never
 * reports itself finished, so the whole tree is walked. The factory registered for the Asxx
 * language builds a new processor on each call.
 */
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Daemon.CodeFolding;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Asxx;
using JetBrains.MelbeTra.Psi.Asxx.Tree;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.Foldings.Asxx
{
  public class AsxxCodeFoldingProcessor : ICodeFoldingProcessor
  {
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
      var directive = element as IAsxxMainDirective;
      if (directive == null)
        return;

      context.AddTreeNodeFolding("MelbeTra Default Folding", directive, "<%@ ... %/>");
    }

    public void ProcessAfterInterior(ITreeNode element, FoldingHighlightingConsumer context)
    {
    }
  }

  [LanguageAttribute(typeof (AsxxLanguage), Instantiation.DemandAnyThread)]
  internal class AsxxCodeFoldingProcessorFactory : ICodeFoldingProcessorFactory
  {
    public ICodeFoldingProcessor CreateProcessor()
    {
      return new AsxxCodeFoldingProcessor();
    }
  }


  /// <summary>
  /// Requires the ASP language zone, as the ASP folding types do.
  /// </summary>
  [JetBrains.Application.BuildScript.Application.Zones.ZoneMarker]
  internal class ZoneMarker : JetBrains.Application.BuildScript.Application.Zones.IRequire<JetBrains.MelbeTra.Psi.Asp.ILanguageAspZone> { }
}
