/*
 * Keeps the path exactly as the symbols wrote it, with its file name taken once for matching by
 * name.
 */
using Debugger.Common.ManagedSymbols;
using JetBrains.Annotations;

namespace Debugger.Common.PathResolution
{
  /// <summary>A document path read from symbols.</summary>
  public sealed class SymbolUrl : IManagedSymbolUrl
  {
    public SymbolUrl([NotNull] string originUrl)
    {
      OriginUrl = originUrl;
      ShortName = ShortName.Create(originUrl);
    }

    public string OriginUrl { get; }

    public ShortName ShortName { get; }

    public override string ToString() => OriginUrl;
  }
}
