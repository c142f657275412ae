// Stand-in for the vendor build system's ExtractPackageRelativePath: where in the product's folder
// a package is extracted.
using JetBrains.Util;
using JetBrains.Util.Storage.Packages;

namespace JetBrains.Application.BuildScript.Install
{
  public sealed class ExtractPackageRelativePath
  {
    public ExtractPackageRelativePath(JetPackageIdentity package, RelativePath relativePath)
    {
      Package = package;
      RelativePath = relativePath;
    }

    public JetPackageIdentity Package { get; }
    public RelativePath RelativePath { get; }
  }
}
