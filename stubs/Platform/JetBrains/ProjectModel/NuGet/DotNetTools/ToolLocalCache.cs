// Stand-in for the vendor platform's cache of the local .NET tools: those of the solution's tool
// manifest (.config/dotnet-tools.json), each with the executable its restore put in the NuGet
// packages folder, if it is there.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using JetBrains.Util;

namespace JetBrains.ProjectModel.NuGet.DotNetTools
{
  /// <summary>
  /// Reads the manifest's "tools" object once, at construction, keeping for each tool its version
  /// and the first DLL named for its first command below
  /// &lt;packages&gt;/&lt;id&gt;/&lt;version&gt;/tools, else null.
  /// </summary>
  public sealed class ToolLocalCache
  {
    private readonly IReadOnlyList<LocalToolCacheEntry> myTools;

    public ToolLocalCache(string manifestPath, string packagesFolder)
    {
      var tools = new List<LocalToolCacheEntry>();
      if (File.Exists(manifestPath))
      {
        using var manifest = JsonDocument.Parse(File.ReadAllText(manifestPath));
        if (manifest.RootElement.TryGetProperty("tools", out var entries))
        {
          foreach (var tool in entries.EnumerateObject())
          {
            var version = tool.Value.TryGetProperty("version", out var v) ? v.GetString() : null;
            var commands = tool.Value.TryGetProperty("commands", out var c) ? c.EnumerateArray().Select(e => e.GetString()).ToList() : new List<string>();
            tools.Add(new LocalToolCacheEntry(tool.Name, version, FindExecutable(packagesFolder, tool.Name, version, commands)));
          }
        }
      }
      myTools = tools;
    }

    public IEnumerable<LocalToolCacheEntry> GetAllLocalTools() => myTools;

    private static VirtualFileSystemPath FindExecutable(string packagesFolder, string packageId, string version, List<string> commands)
    {
      var toolsFolder = Path.Combine(packagesFolder, packageId.ToLowerInvariant(), (version ?? "").ToLowerInvariant(), "tools");
      if (commands.Count == 0 || !Directory.Exists(toolsFolder)) return null;
      var executable = Directory.EnumerateFiles(toolsFolder, commands[0] + ".dll", SearchOption.AllDirectories).FirstOrDefault();
      return executable == null ? null : VirtualFileSystemPath.Parse(executable, InteractionContext.Local);
    }
  }
}
