/*
 * Decides how an async kickoff method appears in a call stack and, in enhanced mode, marks it
 * async. The nested Creator checks the presented method for an async state machine kickoff trait
 * or an async iterator kickoff trait. It then picks this presenter, which wraps a
 * BasicMethodPresenter in Enhanced mode, or a plain BasicMethodPresenter in Raw mode, as the
 * AsyncKickOff option says.
 */
using JetBrains.Annotations;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed.Presenters
{
  /// <summary>
  /// Presents async kick off methods of the raw stack frame.
  /// It adds the async modifier to the only or the first kick off method.
  /// </summary>
  internal class AsyncKickOffPresenter : DelegatingPresenter
  {
    public AsyncKickOffPresenter([NotNull] MethodPresentingContext context)
      : base(context, new BasicMethodPresenter(context, MethodPresentationMode.Enhanced))
    {
    }

    public override void PresentAsFirst(MethodSignatureBuilder builder)
    {
      base.PresentAsFirst(builder);
      // The modifier is added after the base output is built. Only the first and single positions
      // are overridden here, so only they get the async modifier from this class.
      builder.AddModifier(Modifier.Async);
    }

    public override void PresentAsSingle(MethodSignatureBuilder builder)
    {
      base.PresentAsSingle(builder);
      builder.AddModifier(Modifier.Async);
    }

    [DebuggerSessionComponent(typeof(CorDebuggerType))]
    public class Creator(
      Mono.Debugging.Win32.MethodSemantics.Traits.CorMethodTraitFactory traitFactory) : IMethodPresenterCreator, IOrdered
    {
      public int Priority => 1;

      public IMethodPresenter TryCreate([NotNull] MethodPresentingContext context, [NotNull] CorMethodPresenterFactory factory)
      {
        // Either trait qualifies, so ordinary async methods and async iterators both reach the
        // mode check below; a method with neither gets null.
        if (!traitFactory.TryGetTrait<Mono.Debugging.Win32.MethodSemantics.Traits.AsyncStateMachineKickoff>(context.PresentedMethod, out _) &&
            !traitFactory.TryGetTrait<Mono.Debugging.Win32.MethodSemantics.Traits.AsyncIteratorKickoff>(context.PresentedMethod, out _))
        {
          return null;
        }

        return context.Options.AsyncKickOff == MethodPresentationMode.Enhanced
            ? new AsyncKickOffPresenter(context)
            : new BasicMethodPresenter(context, MethodPresentationMode.Raw);
      }
    }
  }
}
