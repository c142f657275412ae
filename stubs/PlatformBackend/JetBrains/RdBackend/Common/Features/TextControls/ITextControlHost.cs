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

    /// <summary>The backend's editors of the IDE's open editors.</summary>
    System.Collections.Generic.IReadOnlyList<ITextControl> GetTextControls();

    /// <summary>Calls the handler for each backend editor, open now or later, with a lifetime that ends when the editor closes.</summary>
    void ViewHostTextControls(JetBrains.Lifetimes.Lifetime lifetime, System.Action<JetBrains.Lifetimes.Lifetime, TextControlId, ITextControl> handler);
  }
}
