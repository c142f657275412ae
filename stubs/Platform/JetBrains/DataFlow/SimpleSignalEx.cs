// Stand-in for the vendor platform's data-flow helpers of simple signals: one signal fires another.
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public static class SimpleSignalEx
  {
    public static void FlowInto(this ISimpleSignal source, Lifetime lifetime, ISimpleSignal target) => source.Advise(lifetime, () => target.Fire());
  }
}
