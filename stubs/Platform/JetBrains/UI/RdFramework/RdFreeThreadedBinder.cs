// Stand-in for the vendor platform's RdFreeThreadedBinder: makes a protocol property follow a data-flow property, from any thread.
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.UI.RdFramework
{
  public sealed class RdFreeThreadedBinder
  {
    private readonly Lifetime myLifetime;

    public RdFreeThreadedBinder(Lifetime lifetime, IShellLocks locks, string name) => myLifetime = lifetime;

    public void FlowInto<T>(IProperty<T> source, IViewableProperty<T> target, string name) =>
      source.Change.Advise(myLifetime, args =>
      {
        if (args.HasNew) target.Value = args.New;
      });
  }
}
