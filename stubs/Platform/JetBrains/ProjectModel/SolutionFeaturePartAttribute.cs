// Stand-in for the vendor platform's SolutionFeaturePartAttribute: a part of the solution's features
// (a navigation provider, ...) that the solution's container creates like its components.
using System;

namespace JetBrains.ProjectModel
{
  [AttributeUsage(AttributeTargets.Class)]
  public class SolutionFeaturePartAttribute : SolutionComponentAttribute
  {
  }
}
