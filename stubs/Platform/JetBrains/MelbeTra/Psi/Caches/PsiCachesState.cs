// Stand-in for the vendor platform's state of the code model's caches: idle, as the host builds
// no caches.
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Caches
{
  [SolutionComponent]
  public class PsiCachesState : IPsiCachesState
  {
    public IViewableProperty<bool> IsIdle { get; } = new ViewableProperty<bool>(true);
    public IViewableProperty<bool> IsInitialUpdateFinished { get; } = new ViewableProperty<bool>(true);
  }
}
