// Stand-in for the vendor platform's SolutionComponentDefaultImplementationAttribute: names the class
// that a solution component interface falls back to when no component implements it. The
// stand-in's container composes the implementations there are and never falls back.
using System;

namespace JetBrains.ProjectModel
{
  [AttributeUsage(AttributeTargets.Interface)]
  public sealed class SolutionComponentDefaultImplementationAttribute : Attribute
  {
    public SolutionComponentDefaultImplementationAttribute(Type implementation) { Implementation = implementation; }

    public Type Implementation { get; }
  }
}
