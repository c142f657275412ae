// Stand-in for the vendor platform's BuildToolEnvironment: where build tools are looked for (the
// solution, extra folders, the .NET toolsets and the Mono installations).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;

namespace JetBrains.ProjectModel.BuildTools
{
  public sealed class BuildToolEnvironment
  {
    private BuildToolEnvironment(VirtualFileSystemPath solutionPath, IReadOnlyList<VirtualFileSystemPath> customDirectories,
      IReadOnlyList<DotNetCoreToolset> dotNetCoreToolsets, IReadOnlyList<VirtualFileSystemPath> monoRoots)
    {
      SolutionPath = solutionPath;
      CustomDirectories = customDirectories;
      DotNetCoreToolsets = dotNetCoreToolsets;
      MonoRoots = monoRoots;
    }

    public static BuildToolEnvironment Create(VirtualFileSystemPath solutionPath, IEnumerable<VirtualFileSystemPath> customDirectories,
      IEnumerable<DotNetCoreToolset> dotNetCoreToolsets, IEnumerable<VirtualFileSystemPath> monoRoots) =>
      new BuildToolEnvironment(solutionPath, customDirectories.ToList(), dotNetCoreToolsets.ToList(), monoRoots.ToList());

    /// <summary>The environment of no solution and no toolsets, where only the build tools on their well-known paths are found.</summary>
    public static readonly BuildToolEnvironment EmptyEnvironment = Create(VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.Local), new VirtualFileSystemPath[0], new DotNetCoreToolset[0], new VirtualFileSystemPath[0]);

    public VirtualFileSystemPath SolutionPath { get; }
    public IReadOnlyList<VirtualFileSystemPath> CustomDirectories { get; }
    public IReadOnlyList<DotNetCoreToolset> DotNetCoreToolsets { get; }
    public IReadOnlyList<VirtualFileSystemPath> MonoRoots { get; }
  }
}
