// Stand-in for the vendor platform's RangeOccurrence: an occurrence at a range of a document.
using JetBrains.Application.UI.PopupLayout;
using JetBrains.DocumentModel;
using JetBrains.IDE;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public class RangeOccurrence : IOccurrence
  {
    private readonly ISolution mySolution;
    private readonly DocumentRange myRange;

    public RangeOccurrence(ISolution solution, DocumentRange range)
    {
      mySolution = solution;
      myRange = range;
    }

    public bool IsValid => myRange.IsValid();
    public ISolution GetSolution() => mySolution;
    public DocumentRange GetDocumentRange() => myRange;
    public string DumpToString() => myRange.ToString();
    public bool Navigate(ISolution solution, PopupWindowContextSource windowContext, bool transferFocus, TabOptions tabOptions = TabOptions.Default) => false;
  }
}
