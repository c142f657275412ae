// Stand-in for the vendor platform's SolutionComponentAttribute: marks a component that the
// container of an open solution creates.
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;

namespace JetBrains.ProjectModel
{
  public sealed class SolutionComponentAttribute : ComponentAttribute
  {
    public SolutionComponentAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
  }
}
