using System;
using System.IO;
using Debugger.Common.PathResolution;
using JetBrains.Annotations;

namespace Debugger.Common
{
  public static class SymbolUrlEx
  {
    /// <summary>Whether the document is a file on this machine's disk (a URL of a server is not).</summary>
    public static bool Exists([NotNull] this ISymbolUrl url) =>
      !(Uri.TryCreate(url.OriginUrl, UriKind.Absolute, out var uri) && !uri.IsFile) && File.Exists(url.OriginUrl);
  }
}
