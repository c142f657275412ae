// Stand-in for NuGet's NuGetProjectAction: a package to install into or uninstall from a project.
using NuGet.Packaging.Core;
using NuGet.ProjectManagement;

namespace NuGet.PackageManagement
{
  public class NuGetProjectAction
  {
    public NuGetProjectAction(PackageIdentity packageIdentity, NuGetProjectActionType actionType, NuGetProject project)
    {
      PackageIdentity = packageIdentity;
      NuGetProjectActionType = actionType;
      Project = project;
    }

    public PackageIdentity PackageIdentity { get; }
    public NuGetProjectActionType NuGetProjectActionType { get; }
    public NuGetProject Project { get; }
  }
}
