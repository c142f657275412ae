// Stand-in for the vendor platform's helpers of the comment actions: the line-comment provider of a file's language (a service of its syntax tree; the stand-in's files have none), and commands that run on an editor.
using System;
using System.Linq;
using JetBrains.Application;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Feature.Services.Comment
{
  [ShellComponent]
  public class CommentActionUtil
  {
    private readonly ILanguageManager myLanguageManager;

    public CommentActionUtil(ILanguageManager languageManager) { myLanguageManager = languageManager; }

    /// <summary>The line-comment provider of the language of the editor's file, with that file's tree; null when there is none.</summary>
    public (ILineCommentActionProvider provider, IFile psiFile)? GetLineCommentProvider(ITextControl textControl, IProjectFile projectFile)
    {
      var sourceFile = textControl.Document.GetPsiSourceFile(projectFile.GetSolution());
      var psiFile = sourceFile == null ? null : sourceFile.GetPsiServices().Files.GetPsiFiles(sourceFile).FirstOrDefault();
      var provider = psiFile == null ? null : myLanguageManager.TryGetService<ILineCommentActionProvider>(psiFile.Language);
      return provider == null ? null : (provider, psiFile);
    }

    /// <summary>The block-comment provider of the language of the range's file, with that file's tree; null when there is none.</summary>
    public (IBlockCommentActionProvider provider, IFile psiFile)? GetBlockCommentProvider(JetBrains.DocumentModel.DocumentRange range, IProjectFile projectFile, bool strictAvailability)
    {
      var sourceFile = range.Document.GetPsiSourceFile(projectFile.GetSolution());
      var psiFile = sourceFile == null ? null : sourceFile.GetPsiServices().Files.GetPsiFiles(sourceFile).FirstOrDefault();
      var provider = psiFile == null ? null : myLanguageManager.TryGetService<IBlockCommentActionProvider>(psiFile.Language);
      return provider == null ? null : (provider, psiFile);
    }

    /// <summary>Comments the range out: the language services' work, which the stand-in does not do (it finds no provider to ask).</summary>
    public void ExecuteBlockComment(IBlockCommentActionProvider provider, IFile psiFile, ITextControl textControl, IProjectFile projectFile, JetBrains.DocumentModel.DocumentRange range)
    {
    }

    public static TextControlCommand CreateCommand(Action<ITextControl> action) => new TextControlCommand(action);

    /// <summary>Comments the editor's lines: the language services' work, which the stand-in does not do (it finds no provider to ask).</summary>
    public void ExecuteLineComment(ILineCommentActionProvider provider, IFile psiFile, ITextControl textControl, IProjectFile projectFile, bool uncommentOnly, bool moveCaretToNextLine)
    {
    }
  }
}
