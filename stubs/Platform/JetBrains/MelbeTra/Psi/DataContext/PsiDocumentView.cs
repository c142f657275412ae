// Stand-in for the vendor platform's PsiDocumentView: a document of the solution as the data of an action.
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.DataContext
{
  public class PsiDocumentView
  {
    public PsiDocumentView(IDocument document, ISolution solution)
    {
      Document = document;
      Solution = solution;
    }

    public IDocument Document { get; }
    public ISolution Solution { get; }
  }
}
