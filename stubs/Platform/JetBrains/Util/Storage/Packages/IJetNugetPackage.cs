// Stand-in for the vendor platform's IJetNugetPackage: a NuGet package file that the build reads.
namespace JetBrains.Util.Storage.Packages
{
  public interface IJetNugetPackage
  {
    JetPackageIdentity Identity { get; }

    /// <summary>The entries of the package that the filter takes for the target framework (all of them where none is given).</summary>
    System.Collections.Generic.IEnumerable<JetNugetPackageEntry> GetEntries(string pathPrefix, JetNugetFilterFlags flags, JetNugetTargetFramework targetFramework);

    /// <summary>The content of the entry, under its path in the package.</summary>
    JetBrains.Util.Storage.ImmutableFileItem ReadEntry(JetNugetPackageEntry entry);

    /// <summary>The package's manifest (its .nuspec).</summary>
    NuGet.Packaging.Manifest Manifest { get; }

    /// <summary>The package file itself, named as NuGet names it.</summary>
    JetBrains.Util.Storage.ImmutableFileItem GetNupkgFileItem();
  }
}
