/*
 * Holds a frame's index and its session services facade, and forwards every value request to the
 * values provider that `ValuesProviders.GetValuesProvider(this)` picks at the time of the call.
 * Frame properties come from a session-timestamped value whose factory asks the matching
 * properties provider, passing the current `FrameCalculationOptions`. `SetOptions` swaps the
 * options and resets that value, so the next `Properties` read works with the new options. The
 * physical adapter is created on first use and then reused.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Debugger.Common.Ranges;

using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Utils;

namespace Mono.Debugging.Backend.CallStacks
{
  public abstract class StackFrameBase<TFrame> : IStackFrame<TFrame>, IStackFrameInternal
  {
    [NotNull]
    protected IStackFrameServicesFacade<TFrame> FrameServices { get; }

    private readonly TimestampedValue<IStackFrameProperties> myStackFrameProperties;

    private IFramePhysicalAdapter myPhysicalAdapter;

    /// <summary>
    /// The default is the static field below, which is assigned before any instance constructor
    /// runs.
    /// </summary>
    public FramePropertiesCalculationOptions FrameCalculationOptions { get; private set; } = DefaultFrameCalculationOptions;

    [PublicAPI]
    public static readonly FramePropertiesCalculationOptions DefaultFrameCalculationOptions =
      new FramePropertiesCalculationOptions(shouldGetMethodRange: false, shouldPopulateRangeMapping: false);

    protected StackFrameBase(int index, [NotNull] IStackFrameServicesFacade<TFrame> frameServices)
    {
      FrameServices = frameServices;
      Index = index;
      // The lambda reads `FrameCalculationOptions` when it runs, not when the frame is built, so
      // later `SetOptions` calls take effect.
      myStackFrameProperties = FrameServices.Session
        .CreateTimestampedValue(
          () => FrameServices.FramePropertiesProviders.GetPropertiesProvider(this).GetFrameProperties(this, FrameCalculationOptions));
    }

    public abstract ICallStack CallStack { get; }

    public int Index { get; }

    public IStackFrameProperties Properties => myStackFrameProperties.Value;

    [NotNull]
    public abstract TFrame Frame { get; }

    [CanBeNull]
    public abstract IStackFrame<TFrame> CallerFrame { get; }

    public IDebuggerSession DebuggerSession => FrameServices.Session;

    /// <summary>
    /// Built on first access by the factory and kept for the life of the frame object.
    /// </summary>
    public IFramePhysicalAdapter PhysicalAdapter => myPhysicalAdapter ??= FrameServices.PhysicalAdapterFactory.CreateAdapter(this);

    public IEnumerable<IValue> GetArguments2(IValueFetchOptions options) => FrameServices.ValuesProviders.GetValuesProvider(this).GetArguments2(this, options);

    public IEnumerable<IValueEntity> GetExtraValues() => FrameServices.ValuesProviders.GetValuesProvider(this).GetExtraFrameValues(this);

    public IValue EvaluateExpression(string expression, IEvaluationOptions options) => FrameServices.ValuesProviders.GetValuesProvider(this).EvaluateExpression(this, expression, options);

    /// <summary>
    /// This is an explicit interface implementation, reachable only through an
    /// `IStackFrameInternal` reference.
    /// </summary>
    EvaluationContext IStackFrameInternal.CreateEvaluationContext(IEvaluationOptions options) => FrameServices.ValuesProviders.GetValuesProvider(this).CreateEvaluationContext(this, options);

    public IValue GetActiveException(IValueFetchOptions options) => FrameServices.ValuesProviders.GetValuesProvider(this).GetActiveException(this, options);

    public IValue GetThis(IPresentationOptions options) => FrameServices.ValuesProviders.GetValuesProvider(this).GetThis(this, options);

    public IEnumerable<IValue> GetLocalVariables2(IPresentationOptions options) => FrameServices.ValuesProviders.GetValuesProvider(this).GetLocalVariables2(this, options);

    public void ResetProperties() => myStackFrameProperties.Reset();

    public void SetOptions(FramePropertiesCalculationOptions options)
    {
      // The options are set before the reset, so any recomputation already sees the new options.
      FrameCalculationOptions = options;
      myStackFrameProperties.Reset();
    }

    public override string ToString() => $"[StackFrame: {nameof (Index)} = {Index}]";

    /// <summary>
    /// Unlike `Properties`, the range is not stored and is computed again on every call with the
    /// current options.
    /// </summary>
    public PositionSpan? GetFrameRange() => FrameServices.FramePropertiesProviders.GetPropertiesProvider(this).GetFrameRange(this, FrameCalculationOptions);

    public IDebuggerHierarchyObject Parent => null;
    public IPersistentTag Tag
    {
      get
      {
        var method = PhysicalAdapter.Method;
        // A frame with no known method has no tag.
        return method == null ? null : new SimpleTextTag(TagUtil.GetTag(method));
      }
    }
  }
}
