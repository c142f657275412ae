/*
 * Presents async local functions in a call stack. The Creator requires a LocalFunction trait plus
 * an async state machine or async iterator kickoff trait on the presented method. In Enhanced
 * AsyncKickOff mode it returns this presenter. The presenter wraps a LocalFunctionPresenter built
 * from the same context, trait and factory, and adds the async modifier after the wrapped
 * presenter has filled the builder in the single and first positions. In any other mode the trait
 * is dropped and a BasicMethodPresenter in Raw mode is returned.
 */
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Win32.MethodSemantics.Traits;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed.Presenters
{
  /// <summary>
  /// Presents async local function methods of the raw stack frame.
  /// It adds the async modifier to the only or the first local function method.
  /// </summary>
  internal class AsyncLocalFunctionPresenter : DelegatingPresenter
  {
    public AsyncLocalFunctionPresenter(MethodPresentingContext context, LocalFunction localFunctionTrait,
                                       CorMethodPresenterFactory factory)
      : base(context, new LocalFunctionPresenter(context, localFunctionTrait, factory))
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
      /// Same priority as the async lambda creator and higher than the kickoff creator's 1, which
      /// checks only the kickoff traits.
      /// </summary>
      public int Priority => 2;

      public IMethodPresenter TryCreate(MethodPresentingContext context, CorMethodPresenterFactory factory)
      {
        // The trait value captured here is handed on to LocalFunctionPresenter through this
        // class's constructor.
        if (!traitFactory.TryGetTrait<LocalFunction>(context.PresentedMethod, out var localFunctionTrait))
          return null;

        if (!traitFactory.TryGetTrait<Mono.Debugging.Win32.MethodSemantics.Traits.AsyncStateMachineKickoff>(context.PresentedMethod, out _) &&
            !traitFactory.TryGetTrait<Mono.Debugging.Win32.MethodSemantics.Traits.AsyncIteratorKickoff>(context.PresentedMethod, out _))
        {
          return null;
        }

        return context.Options.AsyncKickOff == MethodPresentationMode.Enhanced
            ? new AsyncLocalFunctionPresenter(context, localFunctionTrait, factory)
            : new BasicMethodPresenter(context, MethodPresentationMode.Raw);
      }
    }
  }
}
