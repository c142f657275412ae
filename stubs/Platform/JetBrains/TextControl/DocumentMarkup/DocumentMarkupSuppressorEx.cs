// Stand-in for the vendor platform's access to the suppressor of a document's markup.
using System.Runtime.CompilerServices;
using JetBrains.DocumentModel;

namespace JetBrains.TextControl.DocumentMarkup
{
  public static class DocumentMarkupSuppressorEx
  {
    private static readonly ConditionalWeakTable<IDocument, DocumentMarkupSuppressor> ourSuppressors = new ConditionalWeakTable<IDocument, DocumentMarkupSuppressor>();

    internal static void Register(IDocument document, DocumentMarkupSuppressor suppressor) => ourSuppressors.AddOrUpdate(document, suppressor);

    public static DocumentMarkupSuppressor TryGetMarkupSuppressor(this IDocument document) =>
      ourSuppressors.TryGetValue(document, out var suppressor) ? suppressor : null;
  }
}
