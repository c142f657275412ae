// Plain stand-in for the remote debugger's helper, a program of the product that is not in the
// sources (the build finds the package that ships it by this class). What the build asks of it:
// the binaries of that package that a remote debugger on a runtime needs, as keys (paths without
// their .dll or .exe extension): those in no runtime's folder and those in the runtime's own one;
// and the stats of the files it uploads, one line a file: its path and its size in bytes.
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Storage;

namespace JetBrains.Rider.Backend.Features.Debugger
{
  public class DebuggerHelperHost
  {
    public static IReadOnlyList<string> GetRemoteDebuggerUploadListOnBuild(Lifetime lifetime, ImmutableArray<ImmutableFileItem> binaries,
      JetRuntimeId runtimeId, ILogger logger)
    {
      var runtimeFolders = JetRuntimeId.AllSupportedRuntimeIds.Select(id => id.Name).ToHashSet();
      var keys = binaries
        .Select(binary => binary.RelativePath.FullPath.Replace('\\', '/'))
        .Where(path => path.Split('/').Where(runtimeFolders.Contains).All(folder => folder == runtimeId.Name))
        .Select(path => path.EndsWith(".dll") || path.EndsWith(".exe") ? path.Substring(0, path.Length - 4) : path)
        .Distinct()
        .ToList();
      logger.Info($"{keys.Count} binaries to upload for {runtimeId}");
      return keys;
    }

    public static IReadOnlyList<string> calculateStatsOnBuild(Lifetime lifetime, IReadOnlyCollection<ImmutableFileItem> files) =>
      files.Select(file => $"{file.RelativePath.FullPath} {file.Content.Length}").ToList();
  }
}
