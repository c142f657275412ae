// Stand-in for the vendor platform's ITextControlHost: the backend's editors of the IDE's editors, by id.
using JetBrains.Rider.Model;
using JetBrains.TextControl;

namespace JetBrains.RdBackend.Common.Features.TextControls
{
  public interface ITextControlHost
  {
    ITextControl TryGetTextControl(TextControlId textControlId);

    /// <summary>The ids of the editors that show the document.</summary>
    System.Collections.Generic.IReadOnlyList<TextControlId> GetTextControlIds(JetBrains.DocumentModel.IDocument document);
  }
}
