// Stand-in for the vendor platform's project folder: a folder on disk below a project's folder,
// which the project's SDK includes with the files in it.
using JetBrains.Util;

namespace JetBrains.ProjectModel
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

    /// <summary>Whether the folder is the project's application designer folder, at its top: the one its
    /// AppDesignerFolder property names (Properties, or My Project in Visual Basic, where it names none).</summary>
    public bool IsAppDesigner => Equals(Location.Parent, myProject.Location) && string.Equals(Name,
      System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Select(myProject.ProjectProperties.ActiveConfigurations.Configurations,
        c => c.PropertiesCollection.GetReadOnlyValueSafe("AppDesignerFolder")), n => !string.IsNullOrEmpty(n))
      ?? (myProject.ProjectFileLocation.ExtensionNoDot == "vbproj" ? "My Project" : "Properties"), System.StringComparison.OrdinalIgnoreCase);
  }
}
