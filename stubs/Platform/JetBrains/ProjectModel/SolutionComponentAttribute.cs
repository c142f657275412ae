// Stand-in for the vendor platform's SolutionComponentAttribute: a component of an open solution,
// created once when the solution opens and terminated when it closes.
using JetBrains.Application.Parts;
using JetBrains.Application;
using JetBrains.Application.Components;

namespace JetBrains.ProjectModel
{
  public class SolutionComponentAttribute : ComponentAttribute
  {
    public SolutionComponentAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
  }
}
