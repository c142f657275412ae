// Stand-in for the vendor build system's look-up of input packages: the input packages of ids with
// those that they reference (by their manifests), as far as the input packages hold them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Application.BuildScript
{
  public static class InputPackageEx
  {
    public static IReadOnlyList<InputPackage> FindPackagesAndTheirReferences(this InputPackage[] packages, IEnumerable<string> packageIds)
    {
      var result = new List<InputPackage>();
      var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      var pending = new Queue<string>(packageIds);
      while (pending.Count > 0)
      {
        var id = pending.Dequeue();
        if (!seen.Add(id)) continue;
        foreach (var package in packages.Where(p => string.Equals(p.GetPackageIdentity().Id, id, StringComparison.OrdinalIgnoreCase)))
        {
          result.Add(package);
          foreach (var dependency in package.Package.Manifest.Metadata.DependencyGroups.SelectMany(g => g.Packages))
            pending.Enqueue(dependency.Id);
        }
      }
      return result;
    }
  }
}
