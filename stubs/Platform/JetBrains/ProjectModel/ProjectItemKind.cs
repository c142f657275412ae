// Stand-in for the vendor platform's ProjectItemKind: what an item of a project is.
namespace JetBrains.ProjectModel
{
  public enum ProjectItemKind
  {
    PROJECT,
    FOLDER,
    FILE,
    PHYSICAL_DIRECTORY,
    PHYSICAL_FILE
  }
}
