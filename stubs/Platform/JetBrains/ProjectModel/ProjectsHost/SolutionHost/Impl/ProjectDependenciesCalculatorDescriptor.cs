// Stand-in for the vendor platform's descriptor of a project's references to other projects.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl
{
  public sealed class ProjectDependenciesCalculatorDescriptor
  {
    public ProjectDependenciesCalculatorDescriptor(IReadOnlyList<ProjectToProjectReference> outgoingReferences) { OutgoingReferences = outgoingReferences; }

    /// <summary>The projects that the project references.</summary>
    public IReadOnlyList<ProjectToProjectReference> OutgoingReferences { get; }
  }
}
