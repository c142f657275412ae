// Stand-in for the vendor platform's project of a build request, with whether its build failed.
using JetBrains.DataFlow;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public sealed class SolutionBuilderRequestProject
  {
    public SolutionBuilderRequestProject(IProject project) { Project = project; }

    public IProject Project { get; }
    public IProperty<bool> HasErrors { get; } = new Property<bool>("SolutionBuilderRequestProject.HasErrors", false);
    public override string ToString() => Project.ToString();
  }
}
