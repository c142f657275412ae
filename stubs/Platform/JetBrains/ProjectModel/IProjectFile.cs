// Stand-in for the vendor platform's IProjectFile: a file of the solution's project model (a host
// of the IDE's project model), in the folder that holds it, with data of its users.
using JetBrains.ProjectModel.Properties;

namespace JetBrains.ProjectModel
{
  public interface IProjectFile : IProjectItem, JetBrains.Util.IUserDataHolder
  {
    void MarkReconciledWithExternalVersion();

    /// <summary>Whether the project names the file and it is not on disk.</summary>
    bool IsMissing { get; }

    IProjectFileProperties Properties { get; }

    /// <summary>The folder of the project that holds the file (the project itself at its top).</summary>
    new IProjectFolder ParentFolder => GetProject() is { } project && !Equals(Location.Parent, project.Location)
      ? new ProjectFolderImpl(project, Location.Parent) : GetProject();

    /// <summary>Whether the project links the file from outside its folder.</summary>
    bool IsLinked => GetProject() is { } project && !Location.StartsWith(project.Location);

    /// <summary>A stream that writes the file anew on disk.</summary>
    System.IO.Stream CreateWriteStream(JetBrains.Lifetimes.Lifetime lifetime) => System.IO.File.Create(Location.FileAccessPath);

    /// <summary>The file's type, by its name's extension.</summary>
    ProjectFileType LanguageType => ProjectFileType.ByFileName(Location.Name);
  }
}
