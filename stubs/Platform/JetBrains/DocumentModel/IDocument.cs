// Stand-in for the vendor platform's IDocument: the text of a file that the backend holds.
namespace JetBrains.DocumentModel
{
  public interface IDocument
  {
    string Moniker { get; }
    string GetText();
    int GetTextLength() => GetText().Length;

    /// <summary>The document's text as a buffer.</summary>
    JetBrains.Text.IBuffer Buffer => new JetBrains.Text.StringBuffer(GetText());

    /// <summary>The data put on the document under the key, or null.</summary>
    T GetData<T>(JetBrains.Util.Key<T> key) where T : class => null;

    /// <summary>The range of the whole text.</summary>
    JetBrains.Util.TextRange DocumentRange { get; }

    /// <summary>Raised after the document's text changed.</summary>
    event System.EventHandler DocumentChanged;
  }
}
