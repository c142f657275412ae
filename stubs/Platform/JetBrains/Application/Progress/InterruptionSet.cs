// Stand-in for the vendor platform's InterruptionSet: the sources whose firing interrupts a read activity.
using System.Linq;

namespace JetBrains.Application.Progress
{
  public sealed class InterruptionSet
  {
    private readonly IInterruptionSource[] mySources;

    public InterruptionSet(params IInterruptionSource[] sources) { mySources = sources; }

    public bool IsInterrupted => mySources.Any(source => source.IsInterrupted);
  }

  public interface IInterruptionSource
  {
    bool IsInterrupted { get; }
  }
}
