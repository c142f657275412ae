// Stand-in for the vendor platform's DocumentRangeExpression: a call found in a source range, with
// its whole range, the name of what it calls, its text and the range of its main part.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Feature.Services.Debugger
{
  public class DocumentRangeExpression
  {
    public DocumentRangeExpression(DocumentRange fullPresentationRange, string metadataName, string expressionText, DocumentRange mainComponentRange)
    {
      FullPresentationRange = fullPresentationRange;
      MetadataName = metadataName;
      ExpressionText = expressionText;
      MainComponentRange = mainComponentRange;
    }

    public DocumentRange FullPresentationRange { get; }
    public string MetadataName { get; }
    public string ExpressionText { get; }
    public DocumentRange MainComponentRange { get; }
  }
}
