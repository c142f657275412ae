using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.Backend.Integration
{
  public static class PropertyFlowEx
  {
    /// <summary>
    /// Keeps a property of the IDE's model equal to the backend's property while the lifetime
    /// lasts: its current value first, then each change.
    /// </summary>
    public static void FlowInto<T>(this IProperty<T> source, Lifetime lifetime, IViewableProperty<T> target) =>
      source.Change.Advise(lifetime, args => target.Value = args.New);
  }
}
