/*
 * Wraps a native reader document and loads its methods from the owning reader the first time they
 * are asked for. It keeps a URL that lets lookups find the document again under the URL it was
 * asked by.
 */
using System.Collections.Generic;
using Debugger.Common.PathResolution;
using JetBrains.Annotations;
using JetBrains.Metadata.Debug;
using Microsoft.DiaSymReader;

namespace Debugger.Common.ManagedSymbols.UnmangedSymbols
{
  /// <summary>A document of the native reader, under the URL it was asked by (or its own name).</summary>
  public class SymManagedDocument : IManagedSymbolDocument
  {
    [NotNull] private readonly ISymUnmanagedDocument myDocument;
    [NotNull] private readonly SymManagedReader myReader;
    private IReadOnlyList<IManagedSymbolMethod> myMethods;

    public SymManagedDocument([NotNull] ISymUnmanagedDocument document, [NotNull] SymManagedReader reader, [CanBeNull] ISymbolUrl url)
    {
      myDocument = document;
      myReader = reader;
      // A URL that is already a managed symbol URL is kept as is; any other URL is wrapped by its
      // origin text; without a URL, the native document's own name is used.
      Url = url as IManagedSymbolUrl ?? new SymbolUrl(url?.OriginUrl ?? document.GetName());
    }

    public IManagedSymbolUrl Url { get; }
    public DebugDataOrigin Origin => DebugDataOrigin.ManagedPdb;
    /// <summary>
    /// An empty checksum becomes null, as a document without a hash is in the portable reader.
    /// </summary>
    public byte[] Checksum => myDocument.GetChecksum() is { Length: > 0 } checksum ? checksum : null;
    /// <summary>
    /// Asked of the reader once and then cached for the life of the document.
    /// </summary>
    public IReadOnlyList<IManagedSymbolMethod> Methods => myMethods ??= myReader.GetMethodsForDocument(myDocument);

    public override string ToString() => Url.OriginUrl;
  }
}
