// Stand-in for the vendor platform's PackageNotFoundException: a package that the build looks for
// is not among its input packages.
using System;

namespace JetBrains.Util.Storage.Packages.NugetHelpers
{
  public sealed class PackageNotFoundException : Exception
  {
    public PackageNotFoundException(string packageId, string origin) : base($"Package {packageId} (asked for by {origin}) is not found.")
    {
      PackageId = packageId;
      Origin = origin;
    }

    public string PackageId { get; }
    public string Origin { get; }
  }
}
