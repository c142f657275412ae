// Stand-in for the vendor platform's project folder: a folder on disk below a project's folder,
// which the project's SDK includes with the files in it.
using JetBrains.Util;

namespace JetBrains.ProjectModel.Impl
{
  public sealed class ProjectFolderImpl : IProjectFolder
  {
    private readonly IProject myProject;

    public ProjectFolderImpl(IProject project, VirtualFileSystemPath location)
    {
      myProject = project;
      Location = location;
    }

    public VirtualFileSystemPath Location { get; }
    public string Name => Location.Name;
    public IProject GetProject() => myProject;
    public ISolution GetSolution() => myProject.GetSolution();
    public bool IsValid() => myProject.IsValid() && Location.ExistsDirectory;
    public JetBrains.Application.Threading.IShellLocks Locks => myProject.Locks;
  }
}
