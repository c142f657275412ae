/*
 * Daemon stage process that puts an AI-doc code insight on each declaration of a file that the
 * provider reports as needing one. Declarations come from the symbol-cache collector, and each
 * qualifying one gets a CodeInsightsAiDocHighlighter anchored on its name with the provider's
 * context. All highlightings are committed in one batch at the end.
 */
using System;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches.SymbolCache;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.DocGen;

public class CodeInsightsAiDocRangesDaemonProcess : IDaemonStageProcess
{
  private readonly IAiDocGenSupportProvider myAiDocGenSupportProvider;
  private readonly IFile myFile;
  public IDaemonProcess DaemonProcess { get; }

  public CodeInsightsAiDocRangesDaemonProcess(IFile file, IDaemonProcess process, IAiDocGenSupportProvider aiDocGenSupportProvider)
  {
    myAiDocGenSupportProvider = aiDocGenSupportProvider;
    myFile = file;
    DaemonProcess = process;
  }

  public void Execute(Action<DaemonStageResult> committer)
  {
    var document = DaemonProcess.Document;
    var hlConsumer = new DefaultHighlightingConsumer(DaemonProcess.SourceFile);
    
    var declarations = CachedDeclarationsCollector.Run<IDeclaration>(myFile);
    
    foreach (var declaration in declarations)
    {
      // The provider's inlay check already requires an existing but incomplete doc block.
      if (myAiDocGenSupportProvider.IsApplicableForInlay(declaration))
      {
        var name = declaration.GetNameDocumentRange().TextRange;
        var child = declaration.GetDocumentRange().TextRange;
        // The whole-declaration range is used only for this validity check. Declarations without a
        // valid name or extent are skipped.
        if (!name.IsValid || !child.IsValid)
          continue;

        // The highlight is anchored on the name, not on the doc comment.
        var nameRangeMarker = name.CreateDocumentRange(document);
        
        var context = myAiDocGenSupportProvider.CalculateContext(declaration);
        
        hlConsumer.ConsumeHighlighting(new HighlightingInfo(nameRangeMarker, new CodeInsightsAiDocHighlighter(nameRangeMarker, context)));
      }
    }

    // Committed once per run, with an empty list when nothing qualified.
    committer(new DaemonStageResult(hlConsumer.Highlightings));
  }
}
