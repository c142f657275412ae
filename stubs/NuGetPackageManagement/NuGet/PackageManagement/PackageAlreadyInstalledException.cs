// Stand-in for NuGet's PackageAlreadyInstalledException: a package to install is in the project
// already.
using System;

namespace NuGet.PackageManagement
{
  public class PackageAlreadyInstalledException : Exception
  {
    public PackageAlreadyInstalledException(string message) : base(message) { }
  }
}
