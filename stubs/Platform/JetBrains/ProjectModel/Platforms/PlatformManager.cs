// Stand-in for the vendor platform's platform manager: asks every platforms provider of the
// application, in the order of their priorities, for the compile platforms it finds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using JetBrains.Application;
using JetBrains.DataFlow;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Platforms
{
  [ShellComponent]
  public class PlatformManager : IPlatformManager
  {
    private readonly IReadOnlyList<IPlatformsProvider> myProviders;
    private List<CompilePlatform> myPlatforms;

    public PlatformManager(IEnumerable<IPlatformsProvider> providers) { myProviders = providers.OrderBy(p => p.Priority).ToList(); }

    public IReadOnlyList<CompilePlatform> AllPlatforms => myPlatforms ??= myProviders.SelectMany(p => p.GetPlatforms()).ToList();
    public IReadOnlyList<CompilePlatform> GetAllCompilePlatforms() => AllPlatforms;
    public ISimpleSignal Changed { get; } = new SimpleSignal("PlatformManager.Changed");

    /// <summary>
    /// The runtimes of the .NET installation that runs the application, of the .NET Core framework's major
    /// and minor version: the newest patch of each.
    /// </summary>
    public IEnumerable<RuntimePlatform> GetRuntimePlatforms(TargetFrameworkId targetFrameworkId, IProject project, string runtimeIdentifier)
    {
      var root = new DirectoryInfo(RuntimeEnvironment.GetRuntimeDirectory()).Parent?.Parent?.Parent;
      var runtimes = root == null || !targetFrameworkId.IsNetCoreApp ? null : new DirectoryInfo(Path.Combine(root.FullName, "shared", "Microsoft.NETCore.App"));
      if (runtimes == null || !runtimes.Exists) return Enumerable.Empty<RuntimePlatform>();
      var version = runtimes.GetDirectories()
        .Select(d => Version.TryParse(d.Name, out var v) ? v : null)
        .Where(v => v != null && v.Major == targetFrameworkId.Version.Major && v.Minor == targetFrameworkId.Version.Minor)
        .Max();
      return version == null ? Enumerable.Empty<RuntimePlatform>() : new[] { new RuntimePlatform(VirtualFileSystemPath.Parse(root.FullName, InteractionContext.Local), version) };
    }
  }
}
