// Stand-in for the vendor platform's MsBuildDefaultLoadStrategy: how the MSBuild host loads a
// project; modificators add targets and properties for the projects they apply to.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Strategies
{
  public class MsBuildDefaultLoadStrategy
  {
    public interface IModificator
    {
      bool IsApplicable(IProjectMark projectMark);
      void ModifyTargets(List<string> targets);
      void ModifyProperties(IDictionary<string, string> properties);
    }
  }
}
