// Stand-in for the vendor platform's ContextNavigationProviderAttribute: a provider of a navigation
// from a context (usages, ...), a component of the solution.
using System;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class ContextNavigationProviderAttribute : SolutionComponentAttribute
  {
    public ContextNavigationProviderAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
  }
}
