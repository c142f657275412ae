// Stand-in for the vendor platform's ExtraSandboxDocumentInfo: what the IDE told of a sandbox
// document of an expression: its extra information and the expression's range in it.
using JetBrains.DocumentModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public readonly struct ExtraSandboxDocumentInfo
  {
    public ExtraSandboxDocumentInfo(ExtraInfo extraInfo, DocumentRange expressionDocumentRange)
    {
      ExtraInfo = extraInfo;
      ExpressionDocumentRange = expressionDocumentRange;
    }

    public ExtraInfo ExtraInfo { get; }
    public DocumentRange ExpressionDocumentRange { get; }
  }
}
