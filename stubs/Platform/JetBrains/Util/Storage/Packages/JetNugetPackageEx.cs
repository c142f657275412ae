// Stand-in for the vendor platform's helpers of NuGet packages: the file name of a package, the
// package that a builder makes (the build system's package store, which holds it, is not here, so
// that throws), and the versions and ranges of the NuGet library that a package names.
using System;
using NuGet.Packaging;
using NuGet.Versioning;

namespace JetBrains.Util.Storage.Packages
{
  public static class JetNugetPackageEx
  {
    /// <summary>NuGet's file name of the package: its id and normalized version.</summary>
    public static string GetNupkgFileName(this IJetNugetPackage package) =>
      package.Identity.Id + "." + package.Identity.Version.ToNormalizedString() + ".nupkg";

    public static IJetNugetPackage FromPackageBuilder(this PackageBuilder builder) =>
      throw new NotSupportedException($"The build system's package store is not here: the package {builder.Id} is not made.");

    /// <summary>The version as the NuGet library of the build writes it.</summary>
    public static NuGetVersion ToNuGet4Version(this NuGetVersion version) => version;

    /// <summary>The versions from this one up, which stay compatible with it.</summary>
    public static VersionRange ToBackwardCompatibleVersionRange(this string version) => new VersionRange(NuGetVersion.Parse(version));
  }
}
