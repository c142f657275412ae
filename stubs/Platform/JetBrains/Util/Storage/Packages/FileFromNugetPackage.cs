// Stand-in for the vendor platform's FileFromNugetPackage: a file taken from a NuGet package, under
// the path it is to have.
using System;
using JetBrains.Util.Storage;

namespace JetBrains.Util.Storage.Packages
{
  public sealed class FileFromNugetPackage<T> where T : IHaveJetNugetPackage
  {
    private FileFromNugetPackage(IJetNugetPackage package, ImmutableFileItem fileBody)
    {
      Package = package;
      FileBody = fileBody;
    }

    public IJetNugetPackage Package { get; }
    public ImmutableFileItem FileBody { get; }

    public static FileFromNugetPackage<T> CreateFromNuget(IJetNugetPackage package, ref JetNugetPackageEntry entry) =>
      new FileFromNugetPackage<T>(package, package.ReadEntry(entry));

    /// <summary>The file under another path.</summary>
    public FileFromNugetPackage<T> WithAnotherPath(Func<RelativePath, RelativePath> path) =>
      new FileFromNugetPackage<T>(Package, FileBody.WithRelativePath(path(FileBody.RelativePath)));
  }
}
