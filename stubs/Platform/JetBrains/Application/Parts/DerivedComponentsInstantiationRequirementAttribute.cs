// Stand-in for the vendor platform's DerivedComponentsInstantiationRequirementAttribute: on an
// interface, when the components that implement it are to be created. The stand-in container
// creates every component at composition, whatever the value.
using System;

namespace JetBrains.Application.Parts
{
  [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
  public sealed class DerivedComponentsInstantiationRequirementAttribute : Attribute
  {
    public DerivedComponentsInstantiationRequirementAttribute(InstantiationRequirement requirement) { Requirement = requirement; }
    public InstantiationRequirement Requirement { get; }
  }
}
