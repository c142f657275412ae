/*
 * Gives a frame whose physical adapter reports `IsManaged` false no `this`, no locals and no
 * arguments. Each list method returns an empty sequence and the `this` reference is always null.
 */
using System.Collections.Generic;

using JetBrains.Annotations;
using JetBrains.Util;

using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Backend.CallStacks
{
  public abstract class NativeFrameValuesProvider<TFrame, TValue> : StackFrameValuesProviderBase<TFrame, TValue>
    where TValue : class
  {
    protected NativeFrameValuesProvider(ILogger logger) : base(logger)
    {
    }

    /// <summary>
    /// This value is lower than the generic provider's 10.
    /// </summary>
    public override int Priority => 1;

    /// <summary>
    /// The property pattern fails for a null adapter, so such a frame does not match this provider.
    /// </summary>
    public override bool IsApplicable([NotNull] IStackFrame<TFrame> frame) => frame is IStackFrameInternal {PhysicalAdapter: {IsManaged: false}};

    protected override IValueReference<TValue> GetThisReference([NotNull] IStackFrame<TFrame> frame, IPresentationOptions options) => null;

    public override IEnumerable<IValueReference<TValue>> GetLocalVariablesReferences([NotNull] IStackFrame<TFrame> frame, [NotNull] IPresentationOptions options)
    {
      yield break;
    }

    public override IEnumerable<IValueReference<TValue>> GetArgumentReferences([NotNull] IStackFrame<TFrame> frame, [NotNull] IValueFetchOptions options)
    {
      yield break;
    }
  }
}
