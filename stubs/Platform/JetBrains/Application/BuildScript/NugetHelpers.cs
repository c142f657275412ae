// Stand-in for the vendor build system's NugetHelpers: package lookups of the build. The build
// system itself is not here (its steps compile, they are not run), so these throw.
using System;
using System.Collections.Generic;
using JetBrains.HabitatDetector;
using JetBrains.Util;
using JetBrains.Util.Storage.Packages;

namespace JetBrains.Application.BuildScript
{
  public static class NugetHelpers
  {
    public static IEnumerable<IJetNugetPackage> FindPackagesWithNativeImages(IReadOnlyCollection<IJetNugetPackage> packages, IEnumerable<IJetNugetPackage> inputPackages, (JetClrImplementation, JetRuntimeId) runtime) =>
      throw new NotSupportedException("The build system's package store is not here.");
  }
}
