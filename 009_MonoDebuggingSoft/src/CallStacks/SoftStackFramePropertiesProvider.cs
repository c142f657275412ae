/*
 * Computes display properties and the source range for ordinary soft-debugger stack frames. The
 * current sequence point is looked up in the method's symbols through the session's app domain
 * manager, and the frame's location is overwritten from it. The point's document then decides the
 * frame origin, with external code info as the fallback. The result bundles identity, signature,
 * language, offsets and an extra presentation from the injected services, while the range query
 * reads all of the method's sequence points.
 */
using System;
using System.Collections.Generic;
using Debugger.Common;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.Ranges;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using JetBrains.Annotations;
using Mono.Debugger.Soft;
using Mono.Debugging.ModuleSymbols;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Soft.MetadataLite;
using Mono.Debugging.Soft.Utils;
using Mono.Debugging.Soft.Values;
using Debugger.Common.Utils;
using Mono.Debugging.Utils;
using JetBrains.Util;

namespace Mono.Debugging.Soft.CallStacks
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftStackFramePropertiesProvider : IStackFramePropertiesProvider<StackFrame>
  {
    /// <summary>
    /// Filled in through injection rather than the constructor; together with ValueServicesFacade
    /// it feeds the extra presentation, so both must be set before frame properties are requested.
    /// </summary>
    [Injected]
    public PrioritizedMembersManager PrioritizedMembersManager { get; protected internal set; }

    [Injected]
    public IValueServicesFacade<Value> ValueServicesFacade { get; protected internal set; }

    private readonly SoftDebuggerSession mySession;

    public SoftStackFramePropertiesProvider(SoftDebuggerSession session)
    {
      mySession = session;
    }

    public bool IsApplicable(IStackFrame<StackFrame> frame)
    {
      return frame is StackFrame<StackFrame>;
    }

    public IStackFrameProperties? GetFrameProperties(IStackFrame<StackFrame> frame, FramePropertiesCalculationOptions options)
    {
      return CreateStackFrameProperties(frame, options.SymbolsSourceType);
    }

    private StackFrameProperties CreateStackFrameProperties(IStackFrame<StackFrame> stackFrame, SymbolsSourceType symbolsSourceType)
    {
      var frame = stackFrame.Frame;

      // Native transition frames get no sequence point; the null then makes UpdateLocation leave
      // the location alone and sends the origin to external code info.
      var sequencePoint = frame.IsNativeTransition ? null : GetCurrentSequencePoint(frame, symbolsSourceType);
      // Runs before the properties are assembled, so later reads of frame.Location here see the
      // position taken from the symbols.
      UpdateLocation(frame, sequencePoint);
      var origin = GetFrameOrigin(frame, sequencePoint);
      var presentation = CreateFramePresentation(frame);

      return new StackFrameProperties(
        origin,
        frame.GetSourceLocation(mySession, true),
        frame.ILOffset,
        frame.GetLanguage(),
        false,
        false,
        false,
        false,
        frame.IsHidden(),
        frame.HasDebugInfo(),
        CreateFrameIdentity(frame),
        MethodSignaturePresentations.For(presentation),
        frame.GetKind(),
        true,
        (uint)frame.Method.MetadataToken)
      {
        ExtraPresentation = FrameValuesUtil.GetFrameExtraPresentation<Value>((IStackFrameInternal)stackFrame, PrioritizedMembersManager, ValueServicesFacade)
      };
    }

    [NotNull]
    private static StackFrameIdentity CreateFrameIdentity([NotNull] StackFrame frame)
    {
      return new StackFrameIdentity(
        frame.TryGetFullModuleName() ?? string.Empty,
        frame.TryGetNamespace(),
        frame.Method.DeclaringType?.Name ?? string.Empty,
        frame.Method.Name);
    }

    [NotNull]
    private MethodSignaturePresentation CreateFramePresentation([NotNull] StackFrame frame)
    {
      var (parameters, returnType) = frame.GetPresentationMethodParts(mySession);

      return new MethodSignaturePresentation(
        Array.Empty<Modifier>(),
        string.Empty,
        frame.TryGetTypeName(mySession),
        frame.TryGetNamespace(),
        parameters,
        returnType,
        string.Empty);
    }

    /// <summary>
    /// Example: with no sequence point, frameOrigin is null, which is not Unknown, so the ??
    /// fallback asks external code info; a document origin mapping to Unknown takes the first
    /// branch to the same fallback. Only a known origin is returned directly.
    /// </summary>
    private StackFrameOrigin GetFrameOrigin(StackFrame frame, IManagedSequencePoint? currentSequencePoint)
    {
      var frameOrigin = currentSequencePoint?.Document.Origin.ToFrameOrigin();
      if (frameOrigin == StackFrameOrigin.Unknown)
      {
        return frame.GetExternalCodeInfo(mySession).ToFrameOrigin();
      }

      return frameOrigin ?? frame.GetExternalCodeInfo(mySession).ToFrameOrigin();
    }

    /// <summary>
    /// Missing or hidden points keep the frame's current location; otherwise a new Location
    /// combines the frame's method and IL offset with the point's document URL, line and column
    /// span and checksum.
    /// </summary>
    private static void UpdateLocation(StackFrame frame, IManagedSequencePoint? currentSequencePoint)
    {
      if (currentSequencePoint == null || currentSequencePoint.IsHidden)
      {
        return;
      }
      
      var frameSymbolUrl = currentSequencePoint.Document.Url;
      var location = new Location(
        frame.VirtualMachine,
        frame.Method,
        -1,
        frame.ILOffset,
        frameSymbolUrl,
        currentSequencePoint.StartLine,
        currentSequencePoint.StartColumn,
        currentSequencePoint.EndLine,
        currentSequencePoint.EndColumn,
        currentSequencePoint.Document.Checksum);
      frame.Location = location;
    }

    /// <summary>
    /// Gets the module info for the method's declaring module, creating it when needed, and finds
    /// the method by metadata token. Returns null when the symbols lack the method, otherwise the
    /// point for the frame's IL offset.
    /// </summary>
    private IManagedSequencePoint? GetCurrentSequencePoint(StackFrame frame, SymbolsSourceType symbolsSourceType)
    {
      var method = frame.Method;
      var declaringType = method.DeclaringType;
      var moduleInfo = mySession.AppDomainsManager.GetOrCreateModuleInfo(declaringType.Module);
      var symbols = (IReadonlyModuleSymbols) moduleInfo.Symbols;
      var methodSymbols = symbols.GetMethod((uint) method.MetadataToken,
                                            symbolsSourceType,
                                            false);
      if (methodSymbols == null)
      {
        return null;
      }
      
      return methodSymbols.GetSequencePoint((uint) frame.ILOffset,
                                            true);
    }

    /// <summary>
    /// Returns every sequence point of the method, or an empty list for native transition frames
    /// and methods missing from the symbols, so the range computation never gets null.
    /// </summary>
    [NotNull]
    private IEnumerable<IManagedSequencePoint> GetSequencePoints(StackFrame frame, SymbolsSourceType symbolsSourceType)
    {
      if (frame.IsNativeTransition)
      {
        return EmptyList<IManagedSequencePoint>.Instance;
      }
      
      var method = frame.Method;
      var declaringType = method.DeclaringType;
      var moduleInfo = mySession.AppDomainsManager.GetOrCreateModuleInfo(declaringType.Module);
      var symbols = (IReadonlyModuleSymbols) moduleInfo.Symbols;
      var methodSymbols = symbols.GetMethod((uint) method.MetadataToken,
                                            symbolsSourceType,
                                            false);
      
      return methodSymbols?.SequencePoints ?? EmptyList<IManagedSequencePoint>.Instance;
    }

    public PositionSpan? GetFrameRange(IStackFrame<StackFrame> frame, FramePropertiesCalculationOptions options)
    {
      return ManagedSequencePointUtil.GetMethodRange(GetSequencePoints(frame.Frame, options.SymbolsSourceType));
    }
  }
}
