using JetBrains.dotCover.Workspace.Contract.DocumentsMarkup;

namespace JetBrains.dotCover.Ide.Core.DocumentsMarkup.Model.Interface
{
  /// <summary>
  /// A statement of a document and the status of its range.
  /// </summary>
  public sealed record StatementInfo(StatementId Id, StatementRangeStatus RangeStatus);
}
