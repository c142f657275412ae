// Stand-in for the vendor platform's ProjectOutputType: what a project's build writes.
namespace JetBrains.ProjectModel
{
  public enum ProjectOutputType
  {
    CONSOLE_EXE,
    WIN_EXE,
    LIBRARY,
    MODULE,
    APPCONTAINER_EXE,
    OTHER
  }
}
