// Stand-in for the vendor platform's RangeOccurrence: a range of a source file that a search found, in
// its line of the document.
using JetBrains.Application.UI.PopupLayout;
using JetBrains.DocumentModel;
using JetBrains.IDE;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public class RangeOccurrence : IHaveDocumentRangeOccurrence
  {
    private readonly ISolution mySolution;

    public RangeOccurrence(IPsiSourceFile sourceFile, DocumentRange range) { SourceFile = sourceFile; Range = range; }

    public RangeOccurrence(ISolution solution, DocumentRange range)
    {
      mySolution = solution;
      Range = range;
    }

    public IPsiSourceFile SourceFile { get; }
    public DocumentRange Range { get; }
    public bool IsValid => Range.IsValid();
    public ISolution GetSolution() => mySolution ?? SourceFile?.GetSolution();
    public DocumentRange GetDocumentRange() => Range;
    public IPsiSourceFile CachedSourceFile => SourceFile;
    public OccurrencePresentationOptions PresentationOptions { get; set; } = new OccurrencePresentationOptions();

    /// <summary>Where the range starts, its line's text and its range in that line.</summary>
    public DocumentCoords DocumentCoords => Range.Document.GetCoordsByOffset(Range.TextRange.StartOffset);
    public string Line => Range.Document.GetLineText(DocumentCoords.Line);
    public JetBrains.Util.TextRange OccurrenceRange => Range.TextRange.Shift(-Range.Document.GetLineStartOffset(DocumentCoords.Line));

    public string DumpToString() => SourceFile != null ? SourceFile.GetLocation().FullPath + ":" + Range.TextRange : Range.ToString();

    /// <summary>Opens the range of its source file, as a declaration's occurrence opens its name; a range of no source file does not open.</summary>
    public bool Navigate(ISolution solution, PopupWindowContextSource windowContext, bool focusEditor, TabOptions tabOptions = TabOptions.Default) =>
      SourceFile != null && NavigationManager.GetInstance(solution).Navigate(new TextNavigationPoint(SourceFile, Range.TextRange),
        NavigationOptions.FromWindowContext(windowContext, DumpToString(), focusEditor, tabOptions));
  }
}
