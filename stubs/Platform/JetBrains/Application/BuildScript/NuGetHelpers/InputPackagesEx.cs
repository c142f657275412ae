// Stand-in for the vendor build system's InputPackagesEx: finds the input packages that the build
// looks for by id.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;
using JetBrains.Util.Storage.Packages.NugetHelpers;

namespace JetBrains.Application.BuildScript.NuGetHelpers
{
  public static class InputPackagesEx
  {
    /// <summary>
    /// The input packages of the ids (with the packages they reference, as far as the input packages
    /// tell of them) for the runtimes; an id that no input package has goes to the error handling.
    /// </summary>
    public static IReadOnlyList<InputPackage> FindPackagesAndTheirReferencesForJetRuntimeIds(this InputPackage[] packages, IEnumerable<string> packageIds, IEnumerable<JetRuntimeId> runtimeIds, OnError onError)
    {
      var result = new List<InputPackage>();
      foreach (var id in packageIds)
      {
        var found = packages.Where(p => string.Equals(p.GetPackageIdentity().Id, id, System.StringComparison.OrdinalIgnoreCase)).ToList();
        if (found.Count == 0) onError.Handle(new PackageNotFoundException(id, "the build's packages of " + string.Join(", ", runtimeIds)));
        result.AddRange(found);
      }
      return result;
    }
  }
}
