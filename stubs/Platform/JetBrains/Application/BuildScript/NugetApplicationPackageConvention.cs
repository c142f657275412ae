// Stand-in for the vendor build system's NugetApplicationPackageConvention: the folders and files of
// an application package (its packages, NuGet's lib/net and build folders, the empty file that
// keeps a folder in a package).
using JetBrains.Util;

namespace JetBrains.Application.BuildScript
{
  public static class NugetApplicationPackageConvention
  {
    public static class Const
    {
      public static class Folder
      {
        public static readonly RelativePath PackagesFolder = RelativePath.Parse("packages");
        public static readonly RelativePath Lib = RelativePath.Parse("lib");
        public static readonly RelativePath Net = RelativePath.Parse("net");
        public static readonly RelativePath NugetBuild = RelativePath.Parse("build");
      }

      public static class File
      {
        /// <summary>NuGet's name of the empty file that stands in a folder with no other files.</summary>
        public static readonly RelativePath PackageEmptyFileName = RelativePath.Parse("_._");
      }
    }
  }
}
