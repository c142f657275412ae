// Stand-in for the vendor platform's cache of the global .NET tools: those installed in the store
// of the global tools' folder (.store/<package id>/<version>).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NuGet.Versioning;

namespace JetBrains.ProjectModel.NuGet.DotNetTools
{
  public sealed class ToolGlobalCache
  {
    private readonly string myStorePath;

    public ToolGlobalCache(string storePath) { myStorePath = storePath; }

    /// <summary>The installed versions of the tool, newest first; null when it is not installed.</summary>
    public IReadOnlyList<GlobalToolCacheEntry> GetGlobalTool(string packageId)
    {
      var folder = Path.Combine(myStorePath, packageId.ToLowerInvariant());
      if (!Directory.Exists(folder)) return null;
      var versions = Directory.GetDirectories(folder)
        .Select(d => NuGetVersion.TryParse(Path.GetFileName(d), out var version) ? version : null)
        .Where(v => v != null).OrderByDescending(v => v)
        .Select(v => new GlobalToolCacheEntry(packageId, v)).ToList();
      return versions.Count == 0 ? null : versions;
    }
  }
}
