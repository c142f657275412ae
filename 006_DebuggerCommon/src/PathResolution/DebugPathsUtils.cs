using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Util;

namespace Debugger.Common.PathResolution
{
  /// <summary>Matches paths of the symbols with the user's paths by their trailing folders.</summary>
  public static class DebugPathsUtils
  {
    /// <summary>The user's path of the symbols' document: a file URL as its local path, any other as it is written.</summary>
    [NotNull]
    public static IUserDebugPath ResolveUserPathOrConvertUrl([NotNull] this ISymbolUrl url) =>
      new UserDebugPath(Uri.TryCreate(url.OriginUrl, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : url.OriginUrl);

    /// <summary>Whether the user's path names a file on this machine.</summary>
    public static bool Exists([NotNull] IUserDebugPath path) => System.IO.File.Exists(path.Path);

    /// <summary>Whether the file of the user's path is on the machine the debugger runs on.</summary>
    public static bool ExistsOnDebugMachine([NotNull] this IUserDebugPath path) => Exists(path);

    /// <summary>
    /// The candidate that ends with the most of the path's segments (compared without case), e.g.
    /// for <c>C:/work/a/B.cs</c> the candidate <c>/build/src/a/B.cs</c> rather than <c>/build/b/B.cs</c>;
    /// null when none has even the file name in common.
    /// </summary>
    [CanBeNull]
    public static string GetNearestPath([NotNull] string path, [NotNull] IEnumerable<string> candidates)
    {
      var segments = Split(path);
      string nearest = null;
      var nearestCommon = 0;
      foreach (var candidate in candidates)
      {
        var common = CommonSuffixLength(segments, Split(candidate));
        if (common > nearestCommon)
        {
          nearest = candidate;
          nearestCommon = common;
        }
      }

      return nearest;
    }

    /// <summary>
    /// The folders the two paths of one file differ in: both paths without the trailing segments
    /// they share, e.g. <c>/build/src/a/B.cs</c> and <c>C:/work/a/B.cs</c> give <c>/build/src</c> and <c>C:/work</c>.
    /// </summary>
    public static (FileSystemPath prefixSymbol, FileSystemPath prefixUser) GetPrefixMapping([NotNull] string symbolPath, [NotNull] string userPath)
    {
      var symbolSegments = Split(symbolPath);
      var userSegments = Split(userPath);
      var common = CommonSuffixLength(symbolSegments, userSegments);
      return (Prefix(symbolPath, symbolSegments.Length - common), Prefix(userPath, userSegments.Length - common));
    }

    /// <summary>Whether one of the symbols' paths is the user's file (ends with its name and the most of its folders of any).</summary>
    public static bool ContainsMatched([NotNull] this IEnumerable<ISymbolUrl> urls, [NotNull] IUserDebugPath path) =>
      GetNearestPath(path.Path, urls.Select(x => x.OriginUrl)) != null;

    /// <summary>The user's file as the symbols may know it: by its path on the user's machine (it names no symbols' URL).</summary>
    [NotNull]
    public static IVirtualPathSymbolManager GetPathSymbolManager([NotNull] IUserDebugPath path) => new UserPathSymbolManager(path);

    private sealed class UserPathSymbolManager : IVirtualPathSymbolManager
    {
      private readonly IUserDebugPath myPath;

      public UserPathSymbolManager(IUserDebugPath path) => myPath = path;

      public ISymbolUrl TryGetSymbolUrl() => null;

      public IUserDebugPath ResolveBestUserPath() => myPath;
    }

    private static string[] Split(string path) => path.Split(['/', '\\'], StringSplitOptions.RemoveEmptyEntries);

    private static int CommonSuffixLength(string[] left, string[] right)
    {
      var common = 0;
      while (common < left.Length && common < right.Length &&
             string.Equals(left[left.Length - 1 - common], right[right.Length - 1 - common], StringComparison.OrdinalIgnoreCase))
        common++;
      return common;
    }

    /// <summary>The path cut after its first segments (a leading root separator kept).</summary>
    private static FileSystemPath Prefix(string path, int segmentCount)
    {
      var rooted = path.StartsWith("/") || path.StartsWith("\\");
      var prefix = string.Join("/", Split(path).Take(segmentCount));
      return FileSystemPath.TryParse(rooted ? "/" + prefix : prefix);
    }
  }
}
