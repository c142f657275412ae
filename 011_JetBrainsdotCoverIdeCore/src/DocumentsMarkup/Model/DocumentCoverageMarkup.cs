using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.DocumentModel;
using JetBrains.dotCover.Ide.Core.DocumentsMarkup.Model.Interface;
using JetBrains.dotCover.Shared.LightContainer;
using JetBrains.dotCover.Workspace.Contract.DocumentsMarkup;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.dotCover.Ide.Core.DocumentsMarkup.Model
{
  /// <summary>
  /// The coverage markup of a document in the snapshots of a workspace: the engine's statements of
  /// the document's file, with their lines and columns turned into ranges of the document. A change
  /// of the snapshots changes all of it.
  /// </summary>
  public class DocumentCoverageMarkup : IDocumentCoverageMarkup
  {
    private readonly IProperty<LightContainer> mySnapshots;
    private readonly string myPath;

    public DocumentCoverageMarkup(Lifetime lifetime, IDocument document, IProperty<LightContainer> snapshots)
    {
      Document = document;
      mySnapshots = snapshots;
      myPath = document.Location.FullPath;
      snapshots.Change.Advise(lifetime, _ => CoverageChanged.Fire(new CoverageChangedEventArgs(null, null)));
    }

    public IDocument Document { get; }

    public ISignal<CoverageChangedEventArgs> CoverageChanged { get; } = new Signal<CoverageChangedEventArgs>();

    public IReadOnlyList<Pair<TextRange, StatementCoverageInfo>> GetStatementsCoverageInfo()
    {
      var result = new List<Pair<TextRange, StatementCoverageInfo>>();
      var snapshots = mySnapshots.Value?.GetComponent<IReadOnlyList<FileSystemPath>>();
      if (snapshots == null)
        return result;

      var text = Document.GetText();
      var lineStarts = new List<int> { 0 };
      for (var i = 0; i < text.Length; i++)
        if (text[i] == '\n')
          lineStarts.Add(i + 1);

      // Lines and columns count from one; a statement beyond the document's text is not shown.
      int Offset(int line, int column) =>
        line < 1 || line > lineStarts.Count ? -1 : Math.Min(lineStarts[line - 1] + column - 1, text.Length);

      foreach (var statement in SnapshotStatements.GetStatements(snapshots, myPath))
      {
        var start = Offset(statement.StartLine, statement.StartColumn);
        var end = Offset(statement.EndLine, statement.EndColumn);
        if (start >= 0 && end >= start)
          result.Add(Pair.Of(new TextRange(start, end), new StatementCoverageInfo(new StatementInfo(statement.Id, StatementRangeStatus.Normal),
            new SimpleCoverageDetails(statement.IsCovered))));
      }
      return result;
    }
  }
}
