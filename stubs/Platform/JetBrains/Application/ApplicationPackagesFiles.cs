// Stand-in for the vendor platform's files of the application's packages: a file that a package
// ships, found under the folder the application's assemblies were loaded from.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Application
{
  [ShellComponent]
  public class ApplicationPackagesFiles
  {
    private readonly FileSystemPath myRoot = FileSystemPath.Parse(System.AppContext.BaseDirectory);

    /// <summary>The files at the relative path under the application's folder: none or one.</summary>
    public IEnumerable<PackageFile> GetFiles(RelativePath relativePath)
    {
      var path = myRoot.Combine(relativePath);
      if (path.ExistsFile)
        yield return new PackageFile(path);
    }

    public sealed class PackageFile
    {
      private readonly FileSystemPath myPath;
      public PackageFile(FileSystemPath path) => myPath = path;
      public FileSystemPath GetAbsolutePath() => myPath;
    }
  }
}
