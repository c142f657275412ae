// Stand-in for the vendor platform's caches' state as the code model's services give it
// (IPsiServices.CachesState): whether the caches are idle, as a data-flow property whose changes
// carry the old and new values; it follows the solution's IPsiCachesState.
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Psi.Caches
{
  public class PsiCachesIdleState
  {
    public PsiCachesIdleState(Lifetime lifetime, IPsiCachesState state)
    {
      IsIdle = new Property<bool>("PsiCachesState.IsIdle", state.IsIdle.Value);
      state.IsIdle.Advise(lifetime, idle => IsIdle.Value = idle);
    }

    public IProperty<bool> IsIdle { get; }
  }
}
