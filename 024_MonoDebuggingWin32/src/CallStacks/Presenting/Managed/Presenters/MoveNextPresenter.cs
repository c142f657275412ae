/*
 * Shows a state machine MoveNext method as the method that kicked it off, and marks it Returned
 * once the state machine has finished. The nested Creator tests for three traits in order: async
 * state machine, async iterator, then iterator MoveNext. If the options ask for raw MoveNext, it
 * returns a raw basic presenter. The constructor looks up the kickoff method, first through the
 * frame's module and symbols and then through metadata. It delegates to the factory's presenter
 * for that method, or to an enhanced basic presenter if no kickoff is found.
 */
using System.Diagnostics.CodeAnalysis;
using Autofac;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Win32.CallStacks.Presenting.Managed.TypeResolvers;
using Mono.Debugging.Win32.MethodSemantics.Traits;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed.Presenters
{
  internal class MoveNextPresenter : DelegatingPresenter
  {
    private readonly CorDebuggerSession mySession;

    /// <summary>
    /// Private: only the nested Creator builds this presenter. The base constructor receives the
    /// kickoff presenter resolved from the trait.
    /// </summary>
    private MoveNextPresenter([NotNull] CorDebuggerSession session,
                              [NotNull] MethodPresentingContext context,
                              [NotNull] MoveNextTraitBase trait,
                              [NotNull] CorMethodPresenterFactory factory)
      : base(context, GetKickOffPresenter(context, trait, factory))
    {
      mySession = session;
    }

    /// <summary>
    /// Only the single and first positions check for Returned; the middle and last positions pass
    /// straight through to the delegate.
    /// </summary>
    public override void PresentAsSingle(MethodSignatureBuilder builder)
    {
      base.PresentAsSingle(builder);
      AppendModifierIfFinished(builder);
    }

    public override void PresentAsFirst(MethodSignatureBuilder builder)
    {
      base.PresentAsFirst(builder);
      AppendModifierIfFinished(builder);
    }

    private void AppendModifierIfFinished([NotNull] MethodSignatureBuilder builder)
    {
      // The state machine is taken directly when the source is an async state machine. For a frame
      // that is not an exception trace, it is retrieved with the session's evaluation options and
      // logger. Otherwise, including exception-trace frames, it is null.
      var stateMachine = PresentingContext.Source switch
      {
        PresentingSource.FromAsyncStateMachine {StateMachine: {} stateMachineDecorator} => stateMachineDecorator,
        PresentingSource.FromFrame {Frame: { Frame: { IsExceptionTrace: false } } frame } =>
          frame.RetrieveStateMachine(mySession.EvaluationOptions, mySession.Logger),
        _ => null
      };

      // Comparing to true treats a null state machine as not finished, so no modifier is added.
      if (stateMachine?.IsFinished() == true)
        builder.AddModifier(Modifier.Returned);
    }

    [NotNull]
    [SuppressMessage("MelbeTra", "SwitchStatementMissingSomeCases")]
    private static IMethodPresenter GetKickOffPresenter([NotNull] MethodPresentingContext context,
                                                        [NotNull] MoveNextTraitBase trait,
                                                        [NotNull] CorMethodPresenterFactory factory)
    {
      // Null only when both the symbol lookup and the metadata lookup fail.
      var kickOffMethod = TryGetKickOff(context, trait);
      if (kickOffMethod == null)
      {
        // Without a kickoff method, MoveNext itself is shown through the enhanced basic presenter.
        return new BasicMethodPresenter(context, MethodPresentationMode.Enhanced);
      }

      var typeResolver = new ForKickOffTypeResolver(context.PresentedMethod, kickOffMethod, context.TypeResolver);
      // AsyncKickOff is forced to Enhanced for the kickoff presenter, whatever the caller's
      // setting; the record with-expression copies the other options.
      var presentationOptions = context.Options with {AsyncKickOff = MethodPresentationMode.Enhanced};

      return factory.CreatePresenter(context.With(kickOffMethod, typeResolver, presentationOptions));
    }

    [CanBeNull]
    private static IMetadataMethod TryGetKickOff([NotNull] MethodPresentingContext context, [NotNull] MoveNextTraitBase trait)
    {
      // Only a frame source provides a module for the symbol-based lookup; other sources go
      // straight to metadata.
      if (context.Source is PresentingSource.FromFrame source)
      {
        var module = source.Frame.GetFunction().GetModule();
        var kickOffMethod = trait.TryGetKickoff(module, context.SymbolsSourceType);
        if (kickOffMethod != null)
        {
          return kickOffMethod;
        }
      }

      // Reached when the source is not a frame or the module lookup found nothing.
      return trait.TryGetKickoffFromMetadata();
    }

    [DebuggerSessionComponent(typeof(CorDebuggerType))]
    public class Creator : IMethodPresenterCreator, IOrdered
    {
      private readonly CorDebuggerSession mySession;
      private readonly CorMethodTraitFactory myTraitFactory;

      public Creator(CorDebuggerSession session, [NotNull] CorMethodTraitFactory traitFactory)
      {
        mySession = session;
        myTraitFactory = traitFactory;
      }

      public int Priority => 1;

      [SuppressMessage("MelbeTra", "SwitchStatementMissingSomeCases")]
      public IMethodPresenter TryCreate(MethodPresentingContext context, CorMethodPresenterFactory factory)
      {
        // The first matching trait wins. All three branches obey the same MoveNext option and
        // differ only in the trait they pass.
        if (myTraitFactory.TryGetTrait(context.PresentedMethod, out AsyncStateMachineMoveNext? asyncStateMachineMoveNext))
        {
          if (context.Options.MoveNext == MethodPresentationMode.Raw)
          {
            return new BasicMethodPresenter(context, MethodPresentationMode.Raw);
          }

          return new MoveNextPresenter(mySession, context, asyncStateMachineMoveNext, factory);
        }

        if (myTraitFactory.TryGetTrait(context.PresentedMethod, out AsyncIteratorMoveNext? asyncIteratorMoveNext))
        {
          if (context.Options.MoveNext == MethodPresentationMode.Raw)
          {
            return new BasicMethodPresenter(context, MethodPresentationMode.Raw);
          }

          return new MoveNextPresenter(mySession, context, asyncIteratorMoveNext, factory);
        }

        if (myTraitFactory.TryGetTrait(context.PresentedMethod, out IteratorMoveNext? iteratorMoveNext))
        {
          if (context.Options.MoveNext == MethodPresentationMode.Raw)
          {
            return new BasicMethodPresenter(context, MethodPresentationMode.Raw);
          }

          return new MoveNextPresenter(mySession, context, iteratorMoveNext, factory);
        }
        // None of the three MoveNext traits matched.
        return null;
      }
    }
  }
}
