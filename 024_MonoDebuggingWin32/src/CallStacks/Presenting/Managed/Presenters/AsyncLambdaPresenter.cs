/*
 * Presents async lambdas in a call stack. The Creator requires the presented method to carry a
 * Lambda trait and also an async state machine or async iterator kickoff trait. When the
 * AsyncKickOff option is Enhanced, it builds this presenter. The presenter wraps a LambdaPresenter
 * built from the same context, lambda trait and factory, and appends the async modifier in the
 * single and first positions. Otherwise the method falls back to a BasicMethodPresenter in Raw
 * mode, and the lambda trait goes unused.
 */
using JetBrains.Annotations;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Win32.MethodSemantics.Traits;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed.Presenters
{
  /// <summary>
  /// Presents async lambda methods of the raw stack frame.
  /// It adds the async modifier to the only or the first lambda method.
  /// </summary>
  internal class AsyncLambdaPresenter : DelegatingPresenter
  {
    public AsyncLambdaPresenter(
      [NotNull] MethodPresentingContext context,
      [NotNull] Lambda lambda,
      [NotNull] CorMethodPresenterFactory factory)
      : base(context, new LambdaPresenter(context, lambda, factory))
    {
    }

    public override void PresentAsSingle(MethodSignatureBuilder builder)
    {
      base.PresentAsSingle(builder);
      builder.AddModifier(Modifier.Async);
    }

    public override void PresentAsFirst(MethodSignatureBuilder builder)
    {
      base.PresentAsFirst(builder);
      builder.AddModifier(Modifier.Async);
    }

    [DebuggerSessionComponent(typeof(CorDebuggerType))]
    public class Creator(CorMethodTraitFactory traitFactory) : IMethodPresenterCreator, IOrdered
    {
      /// <summary>
      /// Priority 2, against 1 for the kickoff creator, which would also match an async lambda
      /// because it checks only the kickoff traits.
      /// </summary>
      public int Priority => 2;

      public IMethodPresenter TryCreate([NotNull] MethodPresentingContext context, [NotNull] CorMethodPresenterFactory factory)
      {
        // The lambda trait is checked first because its value is needed to build the presenter.
        if (!traitFactory.TryGetTrait<Lambda>(context.PresentedMethod, out var lambda))
          return null;

        if (!traitFactory.TryGetTrait<Mono.Debugging.Win32.MethodSemantics.Traits.AsyncStateMachineKickoff>(context.PresentedMethod, out _) &&
            !traitFactory.TryGetTrait<Mono.Debugging.Win32.MethodSemantics.Traits.AsyncIteratorKickoff>(context.PresentedMethod, out _))
        {
          return null;
        }

        return context.Options.AsyncKickOff == MethodPresentationMode.Enhanced
            ? new AsyncLambdaPresenter(context, lambda, factory)
            : new BasicMethodPresenter(context, MethodPresentationMode.Raw);
      }
    }
  }
}
