// Stand-in for the vendor build system's NugetApplicationPackageConvention: the folders of an
// application package that the packages of its files go in.
using JetBrains.Util;

namespace JetBrains.Application.BuildScript.Application.Packaging
{
  public static class NugetApplicationPackageConvention
  {
    public static class Const
    {
      public static class Folder
      {
        public static readonly RelativePath PackagesFolder = RelativePath.Parse("packages");
      }
    }
  }
}
