using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentModel;
using JetBrains.dotCover.Workspace.Contract.DocumentsMarkup;
using JetBrains.Util;

namespace JetBrains.dotCover.Ide.Core.DocumentsMarkup.Model.Interface
{
  /// <summary>
  /// The coverage of a document's statements in a workspace's snapshots, and its changes.
  /// </summary>
  public interface IDocumentCoverageMarkup
  {
    IDocument Document { get; }

    /// <summary>
    /// Fires when the coverage of the document's statements changes.
    /// </summary>
    ISignal<CoverageChangedEventArgs> CoverageChanged { get; }

    /// <summary>
    /// The document's statements, each with its range in the document and its coverage.
    /// </summary>
    IReadOnlyList<Pair<TextRange, StatementCoverageInfo>> GetStatementsCoverageInfo();
  }
}
