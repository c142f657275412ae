/*
 * Serves hyperlink-highlighting requests from the frontend: for an editor offset and a browse
 * mode, it finds the hyperlink a Ctrl-click variant would open and returns that link's range and
 * text. The constructor registers an async handler that runs FindHyperlink in a background read
 * once documents are committed. FindHyperlink maps the frontend offset into backend coordinates
 * and builds a data context from the editor position and text control. CreateHyperlink then asks
 * the sorted providers for the first one matching the mode's key mask. The resulting range is
 * mapped back to frontend coordinates. A missing document, an out-of-range offset, no matching
 * provider or an empty range each yield a null result.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.DocumentModel;
using JetBrains.DocumentModel.DataContext;
using JetBrains.DocumentModel.Impl;
using JetBrains.Interop.WinApi;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.MelbeTra.Feature.Services.Hyperlink;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Diagnostics;
using JetBrains.TextControl;
using JetBrains.TextControl.DataContext;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Hyperlinks
{
  [SolutionComponent]
  internal class CtrlHyperlinkHost
  {
    private readonly ILogger myLogger;
    private readonly ISolution mySolution;
    private readonly IDocumentHost myDocumentHost;
    private readonly List<IHyperlinkProvider> myProviders;
    private readonly DataContexts myDataContexts;
    private readonly ITextControlHost myTextControlHost;

    public CtrlHyperlinkHost(
      ILogger logger,
      IDocumentHost documentHost,
      SolutionModel solutionModel,
      ISolution solution,
      IEnumerable<IHyperlinkProvider> hyperlinkProviders,
      DataContexts dataContexts,
      ITextControlHost textContolHost,
      IPsiFiles psiFiles)
    {
      myLogger = logger;
      myDocumentHost = documentHost;
      mySolution = solution;
      myDataContexts = dataContexts;
      myTextControlHost = textContolHost;
      // Providers are sorted once here by their HyperlinkProviderAttribute. CreateHyperlink
      // depends on this order because the first provider that returns a hyperlink wins.
      myProviders = hyperlinkProviders.Sort<IHyperlinkProvider, HyperlinkProviderAttribute>().ToList();

      solutionModel.GetCurrentSolution().GetHyperlinkHighlightingModel().GetElementRange.SetAsync(
        (lifetime, request) =>
        {
          using (ReadLockCookie.Create())
          {
            return psiFiles.StartBackgroundReadOnCommit<HyperlinkHighlightingResultBase>(lifetime,
              () =>
              {
                // The request may be cancelled before the background read runs. In that case the
                // cookie fails and the handler answers null without searching.
                using (var cookie = lifetime.UsingExecuteIfAlive())
                {
                  if (!cookie.Succeed)
                    return null;

                  return FindHyperlink(lifetime, request);
                }
              });
          }
        });
    }
    
    [CanBeNull]
    private HyperlinkHighlightingResultBase FindHyperlink(Lifetime lifetime, [NotNull] HyperlinkHighlightingArgs args)
    {
      myLogger.Verbose("Received request. Offset={0}, Mode={1}", args.Offset, args.Mode);
      // The editor may have been closed since the request was sent, so the document can be
      // missing.
      var document = myDocumentHost.TryGetDocument(args.EditorId.DocumentId);

      if (document == null)
      {
        myLogger.Warn("Requesting hyperlink for identifier in a closed TextControl. Id = {0}", args.EditorId);
        return null;
      }

      // The offset arrives in frontend coordinates and is converted to backend ones before the
      // range check. An offset outside the document ends the search with null.
      int shiftedOffset = ShiftIfSandBox(args.Offset, document);
      if (!document.DocumentRange.Contains(shiftedOffset))
        return null;
      
      var docContext = new DocumentEditorContext(new DocumentOffset(document, shiftedOffset));
      IHyperlink hyperlink;
      // Resolution runs in the compilation context of this document's own project context.
      using (CompilationContextCookie.GetOrCreate(document.GetContext(mySolution)))
      {
        var rule1 = new DataRule<DocumentEditorContext>("Rider CtrlClick Offset", DocumentModelDataConstants.EDITOR_CONTEXT, docContext);
        var textControl = myTextControlHost.TryGetTextControl(args.EditorId);
        Assertion.AssertNotNull(textControl, "textControl");
        var rule2 = new DataRule<ITextControl>("Rider CtrlClick Offset TextControl",  TextControlDataConstants.TEXT_CONTROL, textControl);
        // The data context holds just the two rules, the editor position and the text control. It
        // lives only as long as the request.
        IDataContext context = myDataContexts.CreateOnApplicationWideState(lifetime, new List<IDataRule>(2){rule1, rule2});
        
        hyperlink = CreateHyperlink(args.Mode, context);
        myLogger.Verbose(hyperlink != null ? "Found Suitable PSI element for {0} {1}" : "Found nothing for {0} {1}", args.Mode, shiftedOffset);
      }
      
      if (hyperlink == null)
        return null;

      using (CompilationContextCookie.GetOrCreate(document.GetContext(mySolution)))
      {
        DocumentRange documentRange = hyperlink.GetDocumentRange();
        // Invalid or empty ranges produce no highlight instead of a zero-width one.
        if (!documentRange.IsValid() || documentRange.IsEmpty)
          return null;
        // The range sent back is shifted to frontend coordinates, while its text is read from the
        // unshifted backend range.
        return new HyperlinkHighlightingResult(ShiftIfSandBox(documentRange).TextRange.ToRdTextRange(), documentRange.GetText());
      }
    }
    
    /// <summary>
    /// This overload maps a backend range to the frontend, and the offset overload below maps the
    /// other way. When the document has no protocol synchronizer, both return their input
    /// unchanged.
    /// </summary>
    private static DocumentRange ShiftIfSandBox(in DocumentRange range)
    {
      var fileSynchronizer = range.Document.GetProtocolSynchronizerSafe();
      
      if (fileSynchronizer == null)
        return range;
      
      return new DocumentRange(range.Document, fileSynchronizer.RangeAdjuster.AdjustRangeForFrontend(range.TextRange));
    }
    
    private static int ShiftIfSandBox(int offset, IDocument document)
    {
      var rangeMarker = document.GetProtocolSynchronizerSafe();
      if (rangeMarker != null) return rangeMarker.RangeAdjuster.AdjustOffsetForBackend(offset);
      return offset;
    }

    private IHyperlink CreateHyperlink(BrowseMode mode, IDataContext context)
    {
      KeyStateMasks keyStateMask;
      // Ctrl and CtrlAlt share one mask, and CtrlShift adds the Shift key. Any other mode returns
      // null, so no provider is asked.
      switch (mode)
      {
        case BrowseMode.Ctrl:
        case BrowseMode.CtrlAlt:
          keyStateMask = KeyStateMasks.CTRL_KEY | KeyStateMasks.LEFT_BUTTON; // Ctrl, Ctrl+Alt
          break;
        case BrowseMode.CtrlShift:
          keyStateMask = KeyStateMasks.CTRL_KEY | KeyStateMasks.LEFT_BUTTON | KeyStateMasks.SHIFT_KEY; // Ctrl+Shift
          break;
        default: return null;
      }

      foreach (IHyperlinkProvider provider in myProviders) // Already Sorted
      {
        // The masks must match exactly, so a provider whose keys differ by any flag is skipped.
        if (provider.ActivationKeys != keyStateMask)
          continue;
        
        IHyperlink hyperlink = provider.CreateHyperlink(context);
        if (hyperlink != null)
          return hyperlink;
      }

      return null;
    }
  }
}
