// Stand-in for the vendor platform's VBIntellisenseManager: the settings of the code completion of VB (a host).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.VB.CodeCompletion.Settings
{
  [SolutionComponent]
  public class VBIntellisenseManager
  {
  }
}
