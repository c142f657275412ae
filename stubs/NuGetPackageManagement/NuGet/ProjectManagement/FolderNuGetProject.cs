// Stand-in for NuGet's FolderNuGetProject: a folder that packages are extracted into (the
// solution's packages folder of packages.config projects), each at <id>.<version>.
using System.IO;
using NuGet.Packaging;
using NuGet.Packaging.Core;

namespace NuGet.ProjectManagement
{
  public class FolderNuGetProject
  {
    private readonly PackagePathResolver myResolver;

    public FolderNuGetProject(string root)
    {
      Root = root;
      myResolver = new PackagePathResolver(root);
    }

    public string Root { get; }

    /// <summary>The package file of the installed package, or null when it is not installed here.</summary>
    public string GetInstalledPackageFilePath(PackageIdentity packageIdentity)
    {
      var path = Path.Combine(myResolver.GetInstallPath(packageIdentity), myResolver.GetPackageFileName(packageIdentity));
      return File.Exists(path) ? path : null;
    }
  }
}
