/*
 * Answers the AI chat model's ExpandRazorRange call by growing the selection around the caret's
 * enclosing Razor statement by one syntactic step. The handler finds the first text control
 * showing the document and takes the Razor statement around its caret. It runs the
 * select-embracing-construct algorithm on that range, applies the grown selection in the editor
 * through the tracker and returns the new range. The handler runs synchronously under a read lock
 * and returns a completed task. Any failed lookup gives a result with a null range.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.SelectEmbracingConstruct;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Razor.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Util;
using JetBrains.Rd.Tasks;

namespace JetBrains.Rider.Backend.Features.AI.Intentions.Razor;

[SolutionComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
public class RazorIntentionsService
{
  public RazorIntentionsService(ISolution solution, SolutionModel solutionModel) 
  {
    solutionModel.GetCurrentSolution().GetAIChatModel().ExpandRazorRange.SetAsync((lt, expandParams) =>
    {
      // The read lock covers every PSI and text-control read below and is released when the lambda
      // returns.
      using var _ = ReadLockCookie.Create();

      var document = solution.GetDocumentHost().TryGetDocument(expandParams.DocumentId);
      var psiSourceFile = document?.GetPsiSourceFile(solution);

      if (psiSourceFile == null) return Task.FromResult(new ExpandRazorRangeResult(null));

      // The provider is chosen for the file's primary PSI language, and without one no expansion
      // is possible.
      var selectEmbracingConstructProvider =
        SelectEmbracingConstructUtil.TryGetSelectEmbracingConstructProvider(Shell.Instance
            .GetComponent<ILanguageManager>(), psiSourceFile,
          psiSourceFile.PrimaryPsiLanguage);
      if (selectEmbracingConstructProvider == null) return Task.FromResult(new ExpandRazorRangeResult(null));

      // The document is non-null here because psiSourceFile came from it; only the first text
      // control showing it is used.
      var textControl = solution.GetTextControlHost().GetTextControls(document).FirstOrDefault();
      if (textControl == null) return Task.FromResult(new ExpandRazorRangeResult(null));
      
      // Expansion starts from the enclosing Razor statement, not from the editor's current
      // selection.
      var parent = GetParentRazorStatementRange(solution, textControl);
      if (parent == null || !parent.Value.IsValid()) return Task.FromResult(new ExpandRazorRangeResult(null));
      var currentRange = parent.Value;

      // The algorithm returns the grown range plus the current selected range that the tracker
      // needs next.
      var (documentRange, currentSelectedRange) = SelectEmbracingConstructAlgorithm.Execute(psiSourceFile, currentRange, selectEmbracingConstructProvider);

      if (!documentRange.IsValid()) return
        Task.FromResult(new ExpandRazorRangeResult(null));
      
      // As a side effect the editor's selection is extended, so the returned range matches what
      // the user sees.
      solution.GetComponent<SelectEmbracingConstructTracker>().ExtendSelection(textControl, solution, documentRange, currentSelectedRange);

      var rdDocumentRange = documentRange.TextRange.ToRdTextRange();
      return Task.FromResult(new ExpandRazorRangeResult(rdDocumentRange));
    });
  }

  /// <summary>
  /// Returns null when no tree node sits at the caret; otherwise it returns the document range of
  /// the containing Razor statement.
  /// </summary>
  private static DocumentRange? GetParentRazorStatementRange(ISolution solution, [NotNull] ITextControl textControl)
  {
    var node = TextControlToPsi.GetElementFromCaretPosition<ITreeNode>(solution, textControl);
    if (node == null) return null;
    var statementParent = node.GetContainingNode<IRazorStatement>(true);
    return statementParent.GetDocumentRange();
  }
}
