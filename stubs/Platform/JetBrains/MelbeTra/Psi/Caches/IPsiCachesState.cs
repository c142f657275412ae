// Stand-in for the vendor platform's IPsiCachesState: whether the code model's caches are ready.
using JetBrains.Collections.Viewable;

namespace JetBrains.MelbeTra.Psi.Caches
{
  public interface IPsiCachesState
  {
    IViewableProperty<bool> IsIdle { get; }
    IViewableProperty<bool> IsInitialUpdateFinished { get; }
  }
}
