// Stand-in for the vendor platform's ProjectsHostComponentAttribute: a component of the projects host
// of an open solution (the loading, tracking and writing of its project files), created with the
// solution's components and terminated when the solution closes.
using JetBrains.Application.Parts;
using JetBrains.Application.Components;

namespace JetBrains.ProjectModel.ProjectsHost
{
  public sealed class ProjectsHostComponentAttribute : ComponentAttribute
  {
    public ProjectsHostComponentAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
  }
}
