// Stand-in for the vendor platform's IDocument: the text of a file that the backend holds, with the
// data that features put on it.
namespace JetBrains.DocumentModel
{
  public interface IDocument : JetBrains.Util.IUserDataHolder
  {
    string Moniker { get; }
    string GetText();
    int GetTextLength() => GetText().Length;

    /// <summary>The text of the range.</summary>
    string GetText(JetBrains.Util.TextRange range) => GetText().Substring(range.StartOffset, range.Length);

    /// <summary>The line and column of the offset.</summary>
    DocumentCoords GetCoordsByOffset(int offset) => DocumentEx.GetCoordsByOffset(this, offset);

    /// <summary>The number of the text's lines.</summary>
    JetBrains.Util.dataStructures.TypedIntrinsics.Int32<DocLine> GetLineCount() => DocumentEx.GetLineCount(this);

    /// <summary>The document's text as a buffer.</summary>
    JetBrains.Text.IBuffer Buffer => new JetBrains.Text.StringBuffer(GetText());

    /// <summary>The data put on the document under the key, or null.</summary>
    T GetData<T>(JetBrains.Util.Key<T> key) where T : class => null;

    /// <summary>The path of the document's file; empty for a document of no file.</summary>
    JetBrains.Util.VirtualFileSystemPath Location => JetBrains.Util.VirtualFileSystemPath.TryParse(Moniker, JetBrains.Util.InteractionContext.SolutionContext);


    /// <summary>Sets the whole text; a document that cannot be changed refuses.</summary>
    void SetText(string text) => throw new System.NotSupportedException("The document " + Moniker + " cannot be changed");

    /// <summary>The range of the whole text.</summary>
    JetBrains.Util.TextRange DocumentRange { get; }

    /// <summary>The version of the document's text (of the text itself here: another text, another stamp).</summary>
    JetBrains.Application.Changes.ModificationStamp LastModificationStamp => new JetBrains.Application.Changes.ModificationStamp(System.StringComparer.Ordinal.GetHashCode(GetText()));

    /// <summary>Raised after the document's text changed.</summary>
    event System.EventHandler<JetBrains.DataFlow.EventArgs<DocumentChange>> DocumentChanged;
  }
}
