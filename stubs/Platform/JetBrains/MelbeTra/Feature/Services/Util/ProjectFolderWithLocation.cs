// Stand-in for the vendor platform's ProjectFolderWithLocation: a folder of a project, with the place on disk it stands for.
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Util
{
  public class ProjectFolderWithLocation
  {
    public ProjectFolderWithLocation(IProjectFolder folder, VirtualFileSystemPath location)
    {
      Folder = folder;
      Location = location;
    }

    public ProjectFolderWithLocation(IProjectFolder folder) : this(folder, folder.Location) { }

    public IProjectFolder Folder { get; }
    public VirtualFileSystemPath Location { get; }
    public ISolution Solution => Folder.GetSolution();
  }
}
