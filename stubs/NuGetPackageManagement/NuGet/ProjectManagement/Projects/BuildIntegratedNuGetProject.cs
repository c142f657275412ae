// Stand-in for NuGet's BuildIntegratedNuGetProject: a project whose packages its build restores
// (PackageReference items, or project.json).
using System.Collections.Generic;

namespace NuGet.ProjectManagement.Projects
{
  public abstract class BuildIntegratedNuGetProject : NuGetProject, INuGetIntegratedProject
  {
    protected BuildIntegratedNuGetProject(Dictionary<string, object> metadata = null) : base(metadata) { }
  }
}
