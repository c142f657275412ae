// Stand-in for the vendor platform's ProjectsComponentsCheckerHelperShell: the shell's part of
// checking the components.
using JetBrains.Application;

namespace JetBrains.ProjectModel.Diagnostics
{
  [ShellComponent]
  public class ProjectsComponentsCheckerHelperShell
  {
  }
}
