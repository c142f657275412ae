// Stand-in for the vendor platform's project of a build request, with whether its build failed.
using JetBrains.DataFlow;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public sealed class SolutionBuilderRequestProject
  {
    public SolutionBuilderRequestProject(IProject project) { Project = project; }

    public IProject Project { get; }
    public IProperty<bool> HasErrors { get; } = new Property<bool>("SolutionBuilderRequestProject.HasErrors", false);
    /// <summary>Tells of each error of the project's build, as the build's event that navigation shows.</summary>
    public JetBrains.Collections.Viewable.ISignal<JetBrains.Platform.BuildEvents.BuildEventReference> BuildErrorSignal { get; } = new JetBrains.Collections.Viewable.Signal<JetBrains.Platform.BuildEvents.BuildEventReference>();
    public override string ToString() => Project.ToString();
  }
}
