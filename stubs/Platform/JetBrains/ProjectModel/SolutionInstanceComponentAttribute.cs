// Stand-in for the vendor platform's SolutionInstanceComponentAttribute: a component of an open
// solution that other components take by its own class.
using JetBrains.Application.Parts;
using JetBrains.Application.Components;

namespace JetBrains.ProjectModel
{
  public sealed class SolutionInstanceComponentAttribute : ComponentAttribute
  {
    public SolutionInstanceComponentAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
  }
}
