// Stand-in for the vendor platform's ProjectFolderWithLocation: a folder of a project (or none, for a
// place outside the projects), with the place on disk it stands for and its solution.
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.FileTemplates
{
  public class ProjectFolderWithLocation
  {
    public ProjectFolderWithLocation(IProjectFolder folder, VirtualFileSystemPath location, ISolution solution)
    {
      Folder = folder;
      Location = location;
      Solution = solution;
    }

    public ProjectFolderWithLocation(IProjectFolder folder) : this(folder, folder.Location, folder.GetSolution()) { }

    public IProjectFolder Folder { get; }
    public VirtualFileSystemPath Location { get; }
    public ISolution Solution { get; }
  }
}
