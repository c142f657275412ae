// Stand-in for the vendor build system's look-up of one input package with the packages it
// references: an input package missing from the build fails it, or is skipped, as asked.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;
using JetBrains.Util.Storage.Packages;

namespace JetBrains.Application.BuildScript
{
  public static class InputPackageReferencesEx
  {
    public static IReadOnlyCollection<IJetNugetPackage> FindPackageAndItsReferences(this IEnumerable<InputPackage> packages, string packageId, OnError onError)
    {
      var found = packages.ToArray().FindPackagesAndTheirReferences(new[] { packageId });
      if (found.Count == 0 && onError == OnError.Throw)
        throw new InvalidOperationException($"The build has no input package {packageId}.");
      return found.Select(package => package.Package).ToList();
    }
  }
}
