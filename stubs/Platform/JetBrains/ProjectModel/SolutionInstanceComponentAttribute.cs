// Stand-in for the vendor platform's SolutionInstanceComponentAttribute: a component of an open
// solution of its own kind (the stand-in container creates it as it creates the solution's
// components, once when the solution opens).
using JetBrains.Application;
using JetBrains.Application.Components;

namespace JetBrains.ProjectModel
{
  public sealed class SolutionInstanceComponentAttribute : ComponentAttribute
  {
    public SolutionInstanceComponentAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
  }
}
