// Stand-in for the vendor platform's ProjectPropertiesToEvaluate: the properties of a project file
// that a build asks MSBuild to evaluate.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public sealed class ProjectPropertiesToEvaluate
  {
    public ProjectPropertiesToEvaluate(string projectFilePath, IReadOnlyCollection<string> properties)
    {
      ProjectFilePath = projectFilePath;
      Properties = properties;
    }

    public string ProjectFilePath { get; }
    public IReadOnlyCollection<string> Properties { get; }
  }
}
