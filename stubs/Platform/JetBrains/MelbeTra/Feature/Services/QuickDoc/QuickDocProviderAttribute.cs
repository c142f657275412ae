// Stand-in for the vendor platform's QuickDocProviderAttribute: marks a provider of quick documentation,
// a component of the solution that the quick documentation service asks; the lower the priority, the
// earlier it is asked.
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc
{
  public sealed class QuickDocProviderAttribute : SolutionComponentAttribute
  {
    public QuickDocProviderAttribute(int priority, Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) => Priority = priority;

    public int Priority { get; }
  }
}
