// Stand-in for the vendor platform's NuGetLockFileTracker: reads a project's assets file (the
// restore's obj/project.assets.json) with NuGet's lock file reader. It stays idle: the operator
// runs each restore to its end before the file is read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using NuGet.Common;
using NuGet.Packaging.Core;
using NuGet.ProjectModel;
using NuGet.Versioning;

namespace JetBrains.ProjectModel.NuGet.ProjectModel
{
  [SolutionComponent]
  public class NuGetLockFileTracker
  {
    public NuGetLockFileTracker(Lifetime lifetime)
    {
      IsIdle = new Property<bool>(lifetime, "NuGetLockFileTracker.IsIdle") { Value = true };
    }

    public IProperty<bool> IsIdle { get; }

    /// <summary>Fires when the assets files that it read may have changed.</summary>
    public ISimpleSignal Invalidated { get; } = new SimpleSignal("NuGetLockFileTracker.Invalidated");

    /// <summary>What the project's restore wrote, null for a project that is not restored.</summary>
    public NuGetLockFileInfo GetLockFileInfoForProject(IProject project)
    {
      var assets = Path.Combine(project.ProjectFileLocation.Parent.FullPath, "obj", LockFileFormat.AssetsFileName);
      var lockFile = File.Exists(assets) ? LockFileUtilities.GetLockFile(assets, NullLogger.Instance) : null;
      if (lockFile == null) return null;
      var resolved = new Dictionary<string, NuGetVersion>(StringComparer.OrdinalIgnoreCase);
      foreach (var library in lockFile.Libraries.Where(l => l.Type == "package"))
        resolved[library.Name] = library.Version;
      var targets = new List<NuGetTargetReverseDependencies>();
      foreach (var target in lockFile.Targets.Where(t => string.IsNullOrEmpty(t.RuntimeIdentifier)))
      {
        var packages = target.Libraries.Where(l => l.Type == "package").ToDictionary(l => l.Name, l => new PackageIdentity(l.Name, l.Version), StringComparer.OrdinalIgnoreCase);
        var reverse = new Dictionary<PackageIdentity, List<PackageIdentity>>();
        foreach (var library in target.Libraries.Where(l => l.Type == "package"))
        foreach (var dependency in library.Dependencies)
          if (packages.TryGetValue(dependency.Id, out var dependencyIdentity))
          {
            if (!reverse.TryGetValue(dependencyIdentity, out var origins)) reverse[dependencyIdentity] = origins = new List<PackageIdentity>();
            origins.Add(packages[library.Name]);
          }
        targets.Add(new NuGetTargetReverseDependencies(target.TargetFramework, reverse));
      }
      return new NuGetLockFileInfo(lockFile.PackageFolders.Select(folder => folder.Path).ToList(), resolved, targets);
    }
  }
}
