/*
 * Applies an AI-suggested semantic rename. Execute reads the highlighter id from the data context
 * and finds the highlighter through the document's highlighter adapter. It takes the
 * SemanticRenameSuggestionData from the highlighter's user data and starts an inplace rename of
 * the declared element to the suggested name. Execute returns silently whenever any link in this
 * chain is missing.
 */
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.ProjectModel.DataContext;
using JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.SemanticRename;
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.InplaceRefactorings.Rename;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.TextControl.DataContext;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.Next.InplaceSuggestions.Action;

[Action("AISemanticRename")]
public class AISemanticRenameAction : IExecutableAction
{
  public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
  {
    // Availability depends only on the id being present; the highlighter may already be gone, so
    // Execute checks each step again.
    return context.GetData(RiderRenameHighlighterDataConstant.RENAME_HIGHLIGHTER_ID) != null;
  }

  public void Execute(IDataContext context, DelegateExecute nextExecute)
  {
    var highlighterId = context.GetData(RiderRenameHighlighterDataConstant.RENAME_HIGHLIGHTER_ID);
    if (highlighterId == null) return;
    var textControl = context.GetData(TextControlDataConstants.TEXT_CONTROL);
    var document = textControl?.Document;
    var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
    var highlighterAdapter = document?.GetData(MarkupHostEx.HighlighterAdapter);
    if (highlighterAdapter == null) return;
    
    var highlighter = highlighterAdapter.GetHighlighter(highlighterId.Value);
    // The as-cast gives null when the user data holds another type, and the pointer check below
    // then stops the action.
    var renameHighlighter = highlighter?.UserData as SemanticRenameSuggestionData;
    
    var declarationPointer = renameHighlighter?.DeclarationPointer;
    if (declarationPointer == null) return;
    
    // The pointer's tree node may no longer exist, in which case nothing is renamed.
    var declaredElement = declarationPointer.GetTreeNode()?.DeclaredElement;
    if (declaredElement == null) return;
    var declaration = declaredElement.GetDeclarations().FirstOrDefault();
    
    // renameHighlighter is non-null here because declarationPointer was read from it. The lambda
    // passed to the workflow always returns true, and the declaration may be null if the element
    // has none.
    var refactoring = new InplaceRenameWorkflow(solution, declaredElement, renameHighlighter!.NewName,
      () => true, declaration);
    RefactoringActionUtil.ExecuteRefactoring(context, refactoring);
  }
}
