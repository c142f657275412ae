// Stand-in for the vendor platform's CounterUsagesCollectorAttribute: marks a shell component that
// counts feature usages.
using JetBrains.Application.Parts;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;

namespace JetBrains.UsageStatistics.FUS.Collectors
{
  public sealed class CounterUsagesCollectorAttribute : ComponentAttribute
  {
    public CounterUsagesCollectorAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
  }
}
