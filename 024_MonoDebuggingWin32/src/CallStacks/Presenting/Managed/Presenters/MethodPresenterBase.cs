/*
 * Abstract base for method presenters. It keeps the presenting context for subclasses and leaves
 * every position call and GetNext abstract. A presenter fills a MethodSignatureBuilder according
 * to whether its method is shown first, middle, last or alone, and GetNext names the next
 * presenter in the chain.
 */
using JetBrains.Annotations;
using JetBrains.Diagnostics;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed.Presenters
{
  public abstract class MethodPresenterBase : IMethodPresenter
  {
    protected MethodPresenterBase([NotNull] MethodPresentingContext context)
    {
      PresentingContext = context;
    }

    [NotNull]
    protected MethodPresentingContext PresentingContext { get; }

    public abstract void PresentAsFirst(MethodSignatureBuilder builder);

    public abstract void PresentAsSingle(MethodSignatureBuilder builder);

    public abstract void PresentAsMiddle(MethodSignatureBuilder builder);

    public abstract void PresentAsLast(MethodSignatureBuilder builder);

    /// <summary>
    /// Subclasses shown here return null to end the chain, for example when no owner method exists.
    /// </summary>
    public abstract IMethodPresenter GetNext();
  }
}
