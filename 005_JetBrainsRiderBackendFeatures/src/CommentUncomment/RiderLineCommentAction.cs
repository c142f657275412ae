/*
 * Handles the editor's line-comment action for project files that have a line-comment provider,
 * and passes the action on to the next handler otherwise. Update and Execute both look up the
 * provider from the data context's project file and text control. Execute reads the
 * editorconfig-aware setting that decides whether the caret moves to the next line, then runs the
 * comment command against the text control from the context.
 */
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.Settings;
using JetBrains.Application.Shortcuts;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.MelbeTra.Feature.Services.Actions;
using JetBrains.MelbeTra.Feature.Services.BulbActions;
using JetBrains.MelbeTra.Feature.Services.Comment;
using JetBrains.MelbeTra.Feature.Services.Util;
using JetBrains.MelbeTra.Feature.Services.Util.Navigation;
using JetBrains.MelbeTra.Features.Intellisense.Resources;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.TextControl;
using JetBrains.TextControl.DataContext;

namespace JetBrains.Rider.Backend.Features.CommentUncomment
{
  [Action(typeof(Strings), "CommentWithLineCommentActionText", ShortcutScope = ShortcutManager.ShortcutScope.TextEditor,
          VsShortcuts = new[] { "Control+Alt+OemQuestion" }, IdeaShortcuts = new[] { "Control+OemQuestion" },
          Id = 37)]
  public class RiderLineCommentAction : IExecutableAction
  {
    // The utility is fetched from the shell each time this property is read; it is not cached in
    // the action.
    private static CommentActionUtil CommentActionUtil =>
      Shell.Instance.GetComponent<CommentActionUtil>();

    // The action is enabled when a line-comment provider exists for this file and text control;
    // otherwise the decision goes to the next handler in the chain.
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      var projectFile = context.GetData(ProjectModelDataConstants.PROJECT_MODEL_ELEMENT) as IProjectFile;
      var tc = context.GetData(TextControlDataConstants.TEXT_CONTROL);

      if (projectFile is not null && tc is not null)
      {
        var provider = CommentActionUtil.GetLineCommentProvider(tc, projectFile);
        if (provider.HasValue) return true;
      }

      return nextUpdate();
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var projectFile = context.GetData(ProjectModelDataConstants.PROJECT_MODEL_ELEMENT) as IProjectFile;
      var tc = context.GetData(TextControlDataConstants.TEXT_CONTROL);

      if (projectFile is not null && tc is not null)
      {
        var lineCommentData = CommentActionUtil.GetLineCommentProvider(tc, projectFile);
        if (lineCommentData is { } data)
        {
          var (provider, psiFile) = data;
          // The settings store includes editorconfig values, so a per-file override can change the
          // caret behaviour.
          var settingsStore = psiFile.GetSettingsStoreWithEditorConfig();
          var shouldMoveToNextLine = settingsStore.GetValue((RiderCommentSettingsKey key) => key.ShouldMoveCaretToNextLineOnLineCommentAction);

          // in Rider the last ITextControl does not necessarily correspond to the current file, so now we run action in context of the passed TextControl
          CommentActionUtil.CreateCommand(tc2 => CommentActionUtil.ExecuteLineComment(provider, psiFile, tc2, projectFile,
                                                                             false, shouldMoveToNextLine))
                           .RunAndForget(projectFile.GetSolution(), tc, Strings.CommentWithLineCommentActionText);

          // Returning here skips nextExecute, so the comment is applied only once.
          return;
        }
      }

      // Reached when there is no project file, no text control or no line-comment provider.
      nextExecute();
    }

    public IActionRequirement GetRequirement(IDataContext dataContext) =>
      CurrentPsiFileRequirementNoCaches.FromDataContext(dataContext);
  }
}
