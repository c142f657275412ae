// Stand-in for the vendor platform's ProjectOutputType: what a project's build writes.
namespace JetBrains.ProjectModel
{
  public enum ProjectOutputType
  {
    CONSOLE_EXE,
    WIN_EXE,
    /// <summary>The same as WIN_EXE, under the name some callers use.</summary>
    WINEXE = WIN_EXE,
    /// <summary>The same as CONSOLE_EXE, under the name some callers use.</summary>
    EXE = CONSOLE_EXE,
    LIBRARY,
    MODULE,
    APPCONTAINER_EXE,
    OTHER
  }
}
