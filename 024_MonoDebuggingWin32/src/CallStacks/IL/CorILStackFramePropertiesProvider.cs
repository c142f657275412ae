/*
 * Fills in display properties for managed IL frames. It starts from placeholder values and
 * resolves the metadata method. Async, iterator and lambda traits then set flags and may
 * substitute the kickoff method, and raw and enhanced signatures, identity and source location are
 * built last. A kickoff method, when found, decides identity and the DebuggerHidden flag, while
 * the signatures are always built from the frame itself. Frames without a sequence point return
 * early, keeping the User origin and getting no IL offset or extra presentation.
 */
using System.Diagnostics;
using Debugger.Common;
using Debugger.Common.Ranges;
using Debugger.Common.Utils;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.CallStacks.Presenting;
using Mono.Debugging.Win32.CallStacks.Presenting.Managed;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.MethodSemantics.Traits;
using Mono.Debugging.Win32.Utils;
using static JetBrains.Debugger.CorApi.ComInterop.ICorDebugFrameEx;

namespace Mono.Debugging.Win32.CallStacks.IL
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorILStackFramePropertiesProvider : IStackFramePropertiesProvider<ICorFrame>
  {
    private readonly CorDebuggerSession mySession;
    private readonly CorExternalCodeInfoProvider myExternalCodeInfoProvider;
    private readonly CorMethodSignaturePresenter myPresenter;
    private readonly CorMethodTraitFactory myTraitFactory;

    public CorILStackFramePropertiesProvider([NotNull] CorDebuggerSession session, [NotNull] CorExternalCodeInfoProvider externalCodeInfoProvider,
      [NotNull] CorMethodSignaturePresenter presenter, [NotNull] CorMethodTraitFactory traitFactory)
    {
      mySession                = session;
      myExternalCodeInfoProvider = externalCodeInfoProvider;
      myPresenter              = presenter;
      myTraitFactory           = traitFactory;
    }

    /// <summary>
    /// Set after construction and read only for frames that have a sequence point.
    /// </summary>
    [Injected] public PrioritizedMembersManager PrioritizedMembersManager { get; protected internal set; }
    [Injected] public IValueServicesFacade<ICorValue> ValueServicesFacade { get; protected internal set; }

    public bool IsApplicable(IStackFrame<ICorFrame> frame)
    {
      return frame is StackFrame<ICorFrame> && frame.Frame.GetFrameType() == CorFrameType.ILFrame;
    }

    /// <summary>
    /// Returns the source range covered by the method's sequence points. Returns null when the
    /// function, the module symbols or the method can't be resolved.
    /// </summary>
    public PositionSpan? GetFrameRange(IStackFrame<ICorFrame> frame, FramePropertiesCalculationOptions options)
    {
      var cordFunction = frame.Frame.GetFunctionSafe();
      if (cordFunction == null)
        return null;
      var module = cordFunction.GetModule();
      var methodToken = cordFunction.GetToken();
      var moduleSymbols = mySession.GetModuleSymbols(module);
      var method = moduleSymbols?.GetMethod(methodToken, options.SymbolsSourceType);
      return method?.SequencePoints.GetMethodRange();
    }

    public IStackFrameProperties GetFrameProperties(IStackFrame<ICorFrame> stackFrame, FramePropertiesCalculationOptions options)
    {
      var frame         = stackFrame.Frame;
      var function      = frame.GetFunction();
      var module        = function.GetModule();

      // Placeholders remain for anything a later step can't fill; CanRefresh and HasDebugInfo are
      // set to true for every frame here.
      var properties = new StackFrameProperties
      {
        CanRefresh = true,
        IsExceptionTrace = frame.IsExceptionTrace,
        FrameKind = StackFrameKind.Managed,
        FrameOrigin = StackFrameOrigin.User,
        Language = "Managed",
        Presentations = MethodSignaturePresentations.For(MethodSignaturePresentation.ForMethod("[Unknown]")),
        MethodToken = frame.GetFunctionTokenSafe(),
        SourceLocation = new SourceLocation("[Unknown]", null, 0, 0, 0, 0),
        Identity = new StackFrameIdentity(module.GetNameSafe(), string.Empty, string.Empty, string.Empty),
        HasDebugInfo = true
      };
      var method = CorMetadataUtil.GetMethodInfo(function, mySession)?.Method;

      // With no metadata method no traits are checked, and identity keeps the module name with
      // empty namespace, type and method.
      var kickoff = method is not null ? TryGetKickOffAndSetProperties(stackFrame, module, method, properties, options.SymbolsSourceType) : null;
      var presentationMethod = kickoff ?? method;

      var presentations = CreatePresentations(stackFrame, options.SymbolsSourceType);
      var mainPresentation = presentations.Enhanced;
      var identity = GetFrameIdentity(presentationMethod, module.GetNameSafe());

      properties.Presentations = presentations;
      properties.Identity = identity;
      properties.IsDebuggerHidden = presentationMethod?.HasAttributeOfTypes(typeof(DebuggerHiddenAttribute)) ?? false;

      var sequencePoint = frame.GetSequencePoint(mySession.GetModuleSymbols(module), options.SymbolsSourceType);
      // With no sequence point the document is null and every line and column is 0.
      properties.SourceLocation = new SourceLocation(GetSourceMethodName(mainPresentation, identity), sequencePoint?.Document.Url, sequencePoint?.StartLine ?? 0, sequencePoint?.StartColumn ?? 0, sequencePoint?.EndLine ?? 0, sequencePoint?.EndColumn ?? 0);

      if (sequencePoint is null) return properties;
      properties.ILOffset = sequencePoint.Offset;
      // Origin depends on the sequence point, the hidden flag and external-code info, so it is
      // computed only after all three are known.
      properties.FrameOrigin = frame.GetFrameOrigin(sequencePoint, properties.IsDebuggerHidden, myExternalCodeInfoProvider);
      properties.ExtraPresentation = stackFrame.GetFrameExtraPresentation(PrioritizedMembersManager, ValueServicesFacade);
      return properties;
    }

    [NotNull]
    private MethodSignaturePresentations CreatePresentations([NotNull] IStackFrame<ICorFrame> stackFrame, SymbolsSourceType symbolsSourceType)
    {
        var simplePresentation = myPresenter.CreatePresentation(stackFrame, new FramePrintOptions { SymbolsSourceType = symbolsSourceType, MethodPresentationMode = MethodPresentationMode.Raw });
        var enhancedPresentation = myPresenter.CreatePresentation(stackFrame, new FramePrintOptions { SymbolsSourceType = symbolsSourceType, MethodPresentationMode = MethodPresentationMode.Enhanced });
        return new MethodSignaturePresentations(simplePresentation, enhancedPresentation);
    }

    /// <summary>
    /// A missing method or declaring type gives empty strings, but the module name is always kept.
    /// </summary>
    private static StackFrameIdentity GetFrameIdentity([CanBeNull] IMetadataMethod metadataMethod,[NotNull] string fullModuleName)
    {
      string module = fullModuleName;
      string namespaceName = metadataMethod?.DeclaringType?.NamespaceName ?? string.Empty;
      string typeName = metadataMethod?.DeclaringType?.TypeName ?? string.Empty;
      string methodName = metadataMethod?.Name ?? string.Empty;

      return new StackFrameIdentity(module, namespaceName, typeName, methodName);
    }

    /// <summary>
    /// Prefers the enhanced name with generic parameters; when that is empty, falls back to the
    /// identity's method name, which may itself be empty.
    /// </summary>
    private static string GetSourceMethodName([NotNull] MethodSignaturePresentation framePresentation, [NotNull] StackFrameIdentity frameIdentity)
    {
      if (!string.IsNullOrEmpty(framePresentation.MethodNameWithGenericParameters))
        return framePresentation.MethodNameWithGenericParameters;
      return frameIdentity.MethodName;
    }

    [CanBeNull]
    private IMetadataMethod TryGetKickOffAndSetProperties(
      [NotNull] IStackFrame<ICorFrame> stackFrame,
      [NotNull] ICorDebugModule module,
      [NotNull] IMetadataMethod method,
      [NotNull] StackFrameProperties properties,
      SymbolsSourceType symbolsSourceType)
    {

      IMetadataMethod kickoff = null;
      if (myTraitFactory.TryGetTrait(method, out AsyncStateMachineMoveNext asMove))
      {
        kickoff = asMove.TryGetKickoff(module, symbolsSourceType);

        properties.IsAsync = true;
        // Exception-trace frames skip reading the state machine. IsCompletedAsync is set only when
        // a state machine is read and reports finished.
        var stateMachine = stackFrame.Frame.IsExceptionTrace ? null : stackFrame.RetrieveStateMachine<ICorFrame, ICorValue>(mySession.EvaluationOptions, mySession.Logger);
        if (stateMachine is not null && stateMachine.IsFinished())
          properties.IsCompletedAsync = true;
      }
      else if (myTraitFactory.TryGetTrait(method, out AsyncIteratorMoveNext iasMove))
      {
        kickoff = iasMove.TryGetKickoff(module, symbolsSourceType);
        properties.IsAsync = true;
        properties.IsIterator = true;
      }
      else if (myTraitFactory.TryGetTrait(method, out IteratorMoveNext imove))
      {
        kickoff = imove.TryGetKickoff(module, symbolsSourceType);
        properties.IsIterator = true;
      }
      else if (myTraitFactory.TryGetTrait(method, out Lambda lambda))
      {
        properties.IsLambda = true;
      }

      return kickoff;
    }
  }
}
