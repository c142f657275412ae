// Stand-in for the vendor build system's NugetHelpersShell: package work of the build (extracting
// files, finding symbol packages). The build system itself is not here (its steps compile, they
// are not run), so these throw.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading.Tasks;
using JetBrains.Build.Running;
using JetBrains.Lifetimes;
using JetBrains.Util.Storage;
using JetBrains.Util.Storage.Packages;

namespace JetBrains.Application.BuildScript.NuGetHelpers
{
  public static class NugetHelpersShell
  {
    public static Task<ImmutableArray<ImmutableFileItem>> ExtractBinDirFilesFromPackagesAsync(Lifetime lifetime, IReadOnlyCollection<IJetNugetPackage> packages, IBuildTaskHost tasker) =>
      throw new NotSupportedException("The build system's package store is not here.");

    public static Task<ImmutableArray<ImmutableFileItem>> ExtractBinDirFilesFromPackagesAsync(Lifetime lifetime, IReadOnlyCollection<IJetNugetPackage> packages, JetBrains.Application.Threading.Tasks.ITaskHost tasker) =>
      throw new NotSupportedException("The build system's package store is not here.");

    public static Task<IReadOnlyCollection<IJetNugetPackage>> FindPackagesWithManagedSymbolsAsync(Lifetime lifetime, IReadOnlyCollection<IJetNugetPackage> packages, IEnumerable<IJetNugetPackage> inputPackages, IBuildTaskHost tasker) =>
      throw new NotSupportedException("The build system's package store is not here.");
  }
}
