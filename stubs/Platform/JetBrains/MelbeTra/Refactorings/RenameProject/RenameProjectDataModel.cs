// Stand-in for the vendor platform's RenameProjectDataModel: what a rename of a project works on: the
// project, its name before and after, its project file before and after, and the project after.
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Refactorings.RenameProject
{
  public class RenameProjectDataModel
  {
    public RenameProjectDataModel(IProject project, string name)
    {
      Project = project;
      Solution = project.GetSolution();
      OriginalName = project.Name;
      Name = name;
      OldProjectFile = project.ProjectFileLocation;
      NewProjectFile = OldProjectFile.Directory / (name + System.IO.Path.GetExtension(OldProjectFile.FullPath));
    }

    public ISolution Solution { get; }
    public IProject Project { get; }
    public string OriginalName { get; }
    public string Name { get; }
    public VirtualFileSystemPath OldProjectFile { get; }
    public VirtualFileSystemPath NewProjectFile { get; }
    /// <summary>The project under its new name, once the rename made it.</summary>
    public IProject NewProject { get; set; }
  }
}
