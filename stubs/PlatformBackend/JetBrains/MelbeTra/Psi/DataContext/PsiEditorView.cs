// Stand-in for the vendor platform's PsiEditorView: an editor of the solution and the code model's file it shows.
using JetBrains.DocumentManagers;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Psi.DataContext
{
  public class PsiEditorView
  {
    public PsiEditorView(ISolution solution, ITextControl textControl, bool forceCommit)
    {
      Solution = solution;
      TextControl = textControl;
      SourceFile = solution.GetComponent<DocumentManager>().TryGetProjectFile(textControl.Document)?.ToSourceFile();
    }

    public ISolution Solution { get; }
    public ITextControl TextControl { get; }
    public IPsiSourceFile SourceFile { get; }
  }
}
