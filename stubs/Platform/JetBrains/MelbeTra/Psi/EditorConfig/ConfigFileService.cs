// Stand-in for the vendor platform's ConfigFileService: the solution's service of EditorConfig files
// (a host; no EditorConfig file is read here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.EditorConfig
{
  [SolutionComponent]
  public class ConfigFileService : IConfigFileService
  {
  }
}
