// Stand-in for the vendor platform's VsProjectCompatibilityService: how the development
// environment's automation sees a project of the solution (whether it is of the common project
// system, as SDK-style projects are, and its unique name, the path of its file relative to the
// solution's folder).
using System.IO;
using JetBrains.ProjectModel;

namespace JetBrains.EnvDTE.Host.Callback.Impl.ProjectModelImpl
{
  [SolutionComponent]
  public class VsProjectCompatibilityService
  {
    private readonly ISolution mySolution;

    public VsProjectCompatibilityService(ISolution solution) { mySolution = solution; }

    public bool IsCPSProject(IProject project) => project.IsDotNetCoreProject();

    public string GetVSUniqueName(IProject project) =>
      Path.GetRelativePath(mySolution.SolutionDirectory.FullPath, project.ProjectFileLocation.FullPath);
  }
}
