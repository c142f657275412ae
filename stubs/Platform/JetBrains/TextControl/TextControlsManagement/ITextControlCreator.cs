// Stand-in for the vendor platform's ITextControlCreator: creates the backend editor of a document.
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;

namespace JetBrains.TextControl.TextControlsManagement
{
  public interface ITextControlCreator
  {
    ITextControl CreateTextControl(Lifetime lifetime, IDocument document);
  }
}
