// Stand-in for the vendor platform's ProjectModelContextProvider: the target frameworks of a project,
// and of all of the solution's projects, that the AI assistant's chat is told of.
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.Feature.Services.AI.Context
{
  [SolutionComponent]
  public class ProjectModelContextProvider
  {
    public IEnumerable<TargetFrameworkId> GetProjectTargetFrameworks(IProject project) => project.TargetFrameworkIds;

    public IEnumerable<TargetFrameworkId> GetSolutionTargetFrameworks(ISolution solution) =>
      solution.GetAllProjects().SelectMany(project => project.TargetFrameworkIds).Distinct();
  }
}
