// Stand-in for the vendor platform's IProjectMarkWithDefinition: the mark of a project that the
// solution file lists, with its entry there.
using JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions;

namespace JetBrains.ProjectModel.ProjectsHost
{
  public interface IProjectMarkWithDefinition : IProjectMark
  {
    ProjectDefinition Definition { get; }
  }
}
