// Stand-in for the vendor platform's SolutionInstanceComponentAttribute: marks a component that
// each open solution's container creates for itself.
using JetBrains.Application.Components;
using JetBrains.Application.Parts;

namespace JetBrains.ProjectModel
{
  public sealed class SolutionInstanceComponentAttribute : ComponentAttribute
  {
    public SolutionInstanceComponentAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
  }
}
