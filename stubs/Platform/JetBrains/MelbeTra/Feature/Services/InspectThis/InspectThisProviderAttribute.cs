// Stand-in for the vendor platform's InspectThisProviderAttribute: a provider of inspect-this entries, a
// component of the solution.
using System;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.InspectThis
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class InspectThisProviderAttribute : SolutionComponentAttribute
  {
    public InspectThisProviderAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
  }
}
