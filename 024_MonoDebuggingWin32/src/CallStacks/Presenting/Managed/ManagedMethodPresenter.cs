/*
 * Builds a method signature for managed code, starting from a frame, an async state machine or a
 * bare metadata method. Each entry point first finds the method to show and then packs it into a
 * MethodPresentingContext, along with a type resolver that matches the source and the options
 * derived from the print mode. From that context, the factory supplies the head of a chain of
 * presenters, and the chain is followed through GetNext until it runs out. Each presenter then
 * writes into one shared MethodSignatureBuilder according to where it sits in the chain, and the
 * builder's result is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.Win32.CallStacks.Presenting.Managed.Presenters;
using Mono.Debugging.Win32.CallStacks.Presenting.Managed.TypeResolvers;
using Debugger.Common;
using Mono.Debugging.Win32.Frames;
using ICorFrame = Mono.Debugging.Win32.Frames.ICorFrame;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed;

[DebuggerSessionComponent(typeof(CorDebuggerType))]
public class ManagedMethodPresenter
{
  private CorMethodPresenterFactory myFactory;
  private CorDebuggerSession mySession;

  /// <summary>
  /// In enhanced mode, every kind of method is shown enhanced except async kick-off methods, which
  /// stay raw.
  /// </summary>
  private readonly MethodPresentationOptions myEnhancedOptions = new()
  {
    MoveNext = MethodPresentationMode.Enhanced,
    Lambda = MethodPresentationMode.Enhanced,
    LocalFunction = MethodPresentationMode.Enhanced,
    AsyncKickOff = MethodPresentationMode.Raw,
    Other = MethodPresentationMode.Enhanced
  };

  public ManagedMethodPresenter(
    [NotNull] CorMethodPresenterFactory factory,
    [NotNull] CorDebuggerSession session)
  {
    myFactory = factory;
    mySession = session;
  }

  [NotNull]
  public MethodSignaturePresentation CreatePresentation(
    [NotNull] IStackFrame<ICorFrame> stackFrame,
    [NotNull] FramePrintOptions options)
  {
    // Only these two frame implementations are supported; any other IStackFrame throws
    // ArgumentException.
    return stackFrame switch
    {
      StackFrame<ICorFrame> sf => CreatePresentation(sf, options),
      AsyncStackFrame<ICorFrame> af => CreatePresentation(af, options),
      _ => throw new ArgumentException("Unsupported stack frame type")
    };
  }

  [NotNull]
  public MethodSignaturePresentation CreatePresentation(
    [NotNull] AsyncStateMachineDecorator<ICorValue> decorator,
    [NotNull] FramePrintOptions options)
  {
    // If the state machine has no MoveNext method, the result is the empty presentation and no
    // presenters run.
    var moveNextMetadataMethodLite = decorator.GetMoveNextMethod();
    if (moveNextMetadataMethodLite is null)
      return MethodSignaturePresentation.Empty;
    var typeResolver = new FromAsyncStateMachineTypeResolver(decorator);
    var context = new MethodPresentingContext(
      new PresentingSource.FromAsyncStateMachine(decorator),
      ((JetMetadataMethodLite)moveNextMetadataMethodLite).Method,
      typeResolver,
      options.SymbolsSourceType,
      ToPresentationOptions(options.MethodPresentationMode));

    return CreatePresentation(context);
  }

  [NotNull]
  public MethodSignaturePresentation CreatePresentation(
    [NotNull] IMetadataMethod metadataMethod,
    [NotNull] FramePrintOptions options)
  {
    var context = new MethodPresentingContext(
      new PresentingSource.FromMetadata(metadataMethod),
      metadataMethod,
      new DummyTypeResolver(),
      options.SymbolsSourceType,
      ToPresentationOptions(options.MethodPresentationMode));

    return CreatePresentation(context);
  }

  [NotNull]
  private MethodSignaturePresentation CreatePresentation(
    [NotNull] StackFrame<ICorFrame> stackFrame,
    [NotNull] FramePrintOptions options)
  {
    var typeResolver = new FromFrameTypeResolver(stackFrame);
    // If the frame's function has no method info, the result is the empty presentation rather than
    // an exception.
    var method = CorMetadataUtil.GetMethodInfo(stackFrame.GetFunction(), mySession)?.Method;
    if (method is null)
      return MethodSignaturePresentation.Empty;
    var context = new MethodPresentingContext(
      new PresentingSource.FromFrame(stackFrame),
      method,
      typeResolver,
      options.SymbolsSourceType,
      ToPresentationOptions(options.MethodPresentationMode));

    return CreatePresentation(context);
  }

  [NotNull]
  private MethodSignaturePresentation CreatePresentation(
    [NotNull] AsyncStackFrame<ICorFrame> stackFrame,
    [NotNull] FramePrintOptions options)
  {
    // An async frame is presented through its state machine, so it ends up on the same path as a
    // direct request with a decorator.
    var decorator = (AsyncStateMachineDecorator<ICorValue>)stackFrame.AsyncAsyncStateMachine;
    return CreatePresentation(decorator, options);
  }

  [NotNull]
  private MethodSignaturePresentation CreatePresentation(
    [NotNull] MethodPresentingContext context)
  {
    var signatureBuilder = new MethodSignatureBuilder();
    var presenters = GetPresentersChain(context);
    // The position call depends on the chain length. A chain of 1 gets PresentAsSingle. A chain of
    // 2 gets PresentAsFirst on element 0 and PresentAsLast on element 1, with no middle call. A
    // chain of 3 gets first on 0, middle on 1 and last on 2. An empty chain leaves the builder
    // untouched and returns what it builds from nothing.
    switch (presenters.Count)
    {
      case 0:
        break;
      case 1:
        presenters.ElementAt(0).PresentAsSingle(signatureBuilder);
        break;
      default:
      {
        presenters.ElementAt(0).PresentAsFirst(signatureBuilder);
        for (var i = 1; i < presenters.Count - 1; i++)
        {
          presenters.ElementAt(i).PresentAsMiddle(signatureBuilder);
        }
        presenters.ElementAt(presenters.Count - 1).PresentAsLast(signatureBuilder);
        break;
      }
    }

    return signatureBuilder.Build();
  }

  [NotNull]
  private IReadOnlyCollection<IMethodPresenter> GetPresentersChain([NotNull] MethodPresentingContext context)
  {
    var result = new List<IMethodPresenter>();
    // Order matters because it decides which presenter counts as first, middle or last. GetNext
    // must eventually return null, or this loop never ends.
    var currentPresenter = myFactory.CreatePresenter(context);
    while (currentPresenter is not null)
    {
      result.Add(currentPresenter);

      currentPresenter = currentPresenter.GetNext();
    }

    return result;
  }

  private MethodPresentationOptions ToPresentationOptions(MethodPresentationMode mode)
  {
    // Only Raw maps to the shared all-raw options; every other mode, Enhanced included, uses this
    // instance's enhanced set.
    return mode switch
    {
      MethodPresentationMode.Raw => MethodPresentationOptions.Raw,
      _ => myEnhancedOptions
    };
  }
}
