/*
 * Provides the base for stack frames, which hand almost all of their work to session services
 * chosen per frame. Properties and the frame range come from the properties provider that applies
 * to the frame. Extensions come from the extension provider, and `this`, locals, arguments and
 * expressions come from the values provider. Properties are computed lazily in a timestamped value
 * and are recomputed after ResetProperties or SetOptions. Extensions and the physical adapter are
 * created once per frame.
 */
using System;
using System.Collections.Generic;
using Debugger.Common;
using Debugger.Common.Ranges;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles.Typed;
using Mono.Debugging.Client;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.MetadataLite.Services;
using Mono.Debugging.Utils;

namespace Mono.Debugging.Backend.CallStacks
{
  public abstract class StackFrameBase<TFrame> : IStackFrame<TFrame>, IStackFrameInternal, IDebuggerHierarchyObject, IPersistentTagOwner
  {
    /// <summary>
    /// Combines the FullDebugSymbols and OnlyAvailableModules flags; each frame starts with these
    /// until SetOptions replaces them.
    /// </summary>
    public static readonly FramePropertiesCalculationOptions DefaultFrameCalculationOptions = new(
      SymbolsSourceType.FullDebugSymbols | SymbolsSourceType.OnlyAvailableModules);

    private readonly TimestampedValue<IStackFrameProperties> myStackFrameProperties;
    private readonly Lazy<IEnumerable<IStackFrameExtension>> myStackFrameExtensions;
    private IFramePhysicalAdapter myPhysicalAdapter;

    protected StackFrameBase(int index, IStackFrameServicesFacade<TFrame> frameServices)
    {
      FrameServices = frameServices;
      Index = index;
      // The factory reads FrameCalculationOptions at calculation time, so a cached result reflects
      // whichever options were set before the last reset.
      myStackFrameProperties = frameServices.Session
        .CreateTimestampedValue(() => FrameServices
          .FramePropertiesProviders
          .GetPropertiesProvider(this)
          .GetFrameProperties(this, FrameCalculationOptions));

      // When no extension provider applies, the frame gets an empty sequence rather than null.
      myStackFrameExtensions = Lazy.Of(
        () => FrameServices.FrameExtensionsProviders.GetExtensionsProvider(this)
                ?.GetFrameExtensions(this)
              ?? Array.Empty<IStackFrameExtension>(), false);
    }
    
    ICallStack Client.CallStacks.IStackFrame.CallStack => CallStack;

    public abstract ICallStack<TFrame> CallStack { get; }

    public int Index { get; }
    public IStackFrameProperties Properties => myStackFrameProperties.Value;
    public IEnumerable<IStackFrameExtension> Extensions => myStackFrameExtensions.Value;
    public IDebuggerSession DebuggerSession => FrameServices.Session;
    public IModuleInfo ModuleInfo => PhysicalAdapter.ModuleInfo;

    /// <summary>
    /// The adapter is created on first access and then reused for the life of the frame.
    /// </summary>
    public IFramePhysicalAdapter PhysicalAdapter =>
      myPhysicalAdapter ?? (myPhysicalAdapter = FrameServices.PhysicalAdapterFactory.CreateAdapter(this));

    public abstract TFrame Frame { get; }

    public abstract IStackFrame CallerFrame { get; }
    public FramePropertiesCalculationOptions FrameCalculationOptions { get; private set; } = DefaultFrameCalculationOptions;

    protected IStackFrameServicesFacade<TFrame> FrameServices { get; }

    /// <summary>
    /// Each value method looks up the values provider anew on every call and forwards to it.
    /// </summary>
    public IEnumerable<IValue> GetArguments2(IValueFetchOptions options)
    {
      return FrameServices.ValuesProviders.GetValuesProvider(this).GetArguments2(this, options);
    }

    public IEnumerable<IValueEntity> GetExtraValues(Lifetime lifetime)
    {
      return FrameServices.ValuesProviders.GetValuesProvider(this).GetExtraFrameValues(this, lifetime);
    }

    public IValue EvaluateExpression(string expression, IEvaluationOptions options)
    {
      return FrameServices.ValuesProviders.GetValuesProvider(this).EvaluateExpression(this, expression, options);
    }

    public IValue GetActiveException(IValueFetchOptions options)
    {
      return FrameServices.ValuesProviders.GetValuesProvider(this).GetActiveException(this, options);
    }

    public IValue GetThis(IPresentationOptions options)
    {
      return FrameServices.ValuesProviders.GetValuesProvider(this).GetThis(this, options);
    }

    public IEnumerable<IValue> GetLocalVariables2(IPresentationOptions options)
    {
      return FrameServices.ValuesProviders.GetValuesProvider(this).GetLocalVariables2(this, options);
    }

    public void ResetProperties()
    {
      myStackFrameProperties.Reset();
    }

    /// <summary>
    /// The reset is required: without it, Properties would keep the value computed under the old
    /// options.
    /// </summary>
    public void SetOptions(FramePropertiesCalculationOptions options)
    {
      FrameCalculationOptions = options;
      myStackFrameProperties.Reset();
    }

    public override string ToString()
    {
      return $"[StackFrame: {nameof(Index)} = {Index}]";
    }

    /// <summary>
    /// Unlike Properties, the range is computed on every call and is not cached.
    /// </summary>
    public PositionSpan? GetFrameRange()
    {
      return FrameServices.FramePropertiesProviders.GetPropertiesProvider(this)
        .GetFrameRange(this, FrameCalculationOptions);
    }

    public IDebuggerHierarchyObject Parent => null;

    /// <summary>
    /// Identifies the frame by its method; null when the physical adapter has no method.
    /// </summary>
    public IPersistentTag Tag
    {
      get
      {
        var methodLite = PhysicalAdapter.Method;

        return methodLite == null ? null : new SimpleTextTag(methodLite.GetTag());
      }
    }
  }
}
