// Stand-in for the vendor platform's DocumentChange: a change of a document that may be an input of a build.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Services.ChangingTracking.Inputs
{
  public sealed class DocumentChange
  {
    public DocumentChange(IDocument document) { Document = document; }

    public IDocument Document { get; }
  }
}
