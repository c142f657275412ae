// Stand-in for the vendor platform's ProjectFileExtensions: the project file type of an extension.
using JetBrains.Application;

namespace JetBrains.ProjectModel
{
  [ShellComponent]
  public class ProjectFileExtensions
  {
    /// <summary>The type of the files of the extension (with its dot); the unknown type for others.</summary>
    public ProjectFileType GetFileType(string extension) => ProjectFileType.ByFileName("file" + extension);
  }
}
