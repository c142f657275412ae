// Stand-in for the vendor platform's MsBuildLegacyLoadStrategy: how the MSBuild host loads a
// project of the older format; modificators add targets and properties for the projects they
// apply to.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Strategies
{
  public class MsBuildLegacyLoadStrategy
  {
    public interface IModificator
    {
      bool IsApplicable(IProjectMark projectMark);
      void ModifyTargets(List<string> targets);
      void ModifyProperties(IDictionary<string, string> properties);
    }
  }
}
