// Stand-in for the vendor platform's WinFormsComponentStorage: the files of the solution's forms, user
// controls and components that the designer's toolbox offers (Windows only).
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Features.WinForms.Designer.Host
{
  [SolutionComponent]
  public class WinFormsComponentStorage
  {
    public HashSet<IProjectFile> FormsFiles { get; } = new HashSet<IProjectFile>();
    public HashSet<IProjectFile> UserControlFiles { get; } = new HashSet<IProjectFile>();
    public HashSet<IProjectFile> CustomControlFiles { get; } = new HashSet<IProjectFile>();
  }
}
