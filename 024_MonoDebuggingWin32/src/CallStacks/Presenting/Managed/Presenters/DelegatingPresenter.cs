/*
 * Abstract presenter that forwards every position call and GetNext to another IMethodPresenter
 * given at construction. A subclass such as MoveNextPresenter overrides single calls, calls the
 * base first, and then adds to what the delegate wrote.
 */
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Win32.MethodSemantics.Traits;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed.Presenters
{
  internal abstract class DelegatingPresenter : MethodPresenterBase
  {
    /// <summary>
    /// Receives every call this class does not override. It is set once in the constructor.
    /// </summary>
    private readonly IMethodPresenter myDelegatePresenter;

    protected DelegatingPresenter([NotNull] MethodPresentingContext context,
                                  [NotNull] IMethodPresenter delegatePresenter)
      : base(context)
    {
      myDelegatePresenter = delegatePresenter;
    }

    public override void PresentAsFirst(MethodSignatureBuilder builder)
    {
      myDelegatePresenter.PresentAsFirst(builder);
    }

    public override void PresentAsSingle(MethodSignatureBuilder builder)
    {
      myDelegatePresenter.PresentAsSingle(builder);
    }

    public override void PresentAsMiddle(MethodSignatureBuilder builder)
    {
      myDelegatePresenter.PresentAsMiddle(builder);
    }

    public override void PresentAsLast(MethodSignatureBuilder builder)
    {
      myDelegatePresenter.PresentAsLast(builder);
    }

    /// <summary>
    /// The chain continues from the delegate's next presenter, not from this presenter's own
    /// method.
    /// </summary>
    public override IMethodPresenter GetNext()
    {
      return myDelegatePresenter.GetNext();
    }
  }
}
