/*
 * StackFrameValuesProviders sorts the injected value providers by ascending Priority and returns
 * the first one that accepts a frame. When none does, it falls back to a provider that returns
 * null and empty sequences. StackFrameValuesProviderBase lets subclasses supply only value
 * references for `this`, locals and arguments. It then turns them into client values through the
 * injected role factory, renderers and metadata provider, and adds expression evaluation and extra
 * values from additional providers.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.Render;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Client;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.MetadataLite.Services;

namespace Mono.Debugging.Backend.CallStacks
{
  [DebuggerSessionComponent]
  internal class StackFrameValuesProviders<TFrame> : IStackFrameValuesProviders<TFrame>
  {
    /// <summary>
    /// Used only after every registered provider has declined. Its int.MaxValue priority just
    /// states that it ranks last; it is not part of the sorted list.
    /// </summary>
    private class DefaultFrameValuesProvider : IStackFrameValuesProvider<TFrame>
    {
      public int Priority => int.MaxValue;
    
      public bool IsApplicable(IStackFrame<TFrame> frame)
      {
        return true;
      }
    
      public IValue GetActiveException(IStackFrame<TFrame> stackFrameBase, IValueFetchOptions options)
      {
        return null;
      }
    
      public IValue GetThis(IStackFrame<TFrame> frame, IPresentationOptions options)
      {
        return null;
      }
    
      public IEnumerable<IValue> GetLocalVariables2(IStackFrame<TFrame> frame, IPresentationOptions options)
      {
        yield break;
      }
    
      public IEnumerable<IValue> GetArguments2(IStackFrame<TFrame> frame, IValueFetchOptions options)
      {
        yield break;
      }
    
      public IValue EvaluateExpression(IStackFrame<TFrame> frame, string expression, IEvaluationOptions options)
      {
        return null;
      }
    
      public IEnumerable<IValueEntity> GetExtraFrameValues(IStackFrame<TFrame> stackFrameBase, Lifetime lifetime)
      {
        yield break;
      }
    }
    
    private static readonly DefaultFrameValuesProvider ourDefaultProvider = new DefaultFrameValuesProvider();
    
    private readonly IReadOnlyList<IStackFrameValuesProvider<TFrame>> myProviders;

    public StackFrameValuesProviders(IEnumerable<IStackFrameValuesProvider<TFrame>> providers)
    {
      // OrderBy is stable, so providers with equal priority keep their injected order. With
      // priorities 10 and 3, the provider with 3 is tried first.
      myProviders = providers
        .OrderBy(provider => provider.Priority)
        .ToIReadOnlyList();
    }

    public IStackFrameValuesProvider<TFrame> GetValuesProvider(IStackFrame<TFrame> frame)
    {
      foreach (var provider in myProviders)
      {
        if (provider.IsApplicable(frame))
          return provider;
      }
      
      return ourDefaultProvider;
    }
  }
  
  /// <summary>
  /// Abstract base for <see cref="IStackFrameValuesProvider{TFrame}"/> extension to simplify strategies implementation.
  /// </summary>
  public abstract class StackFrameValuesProviderBase<TFrame, TValue> : IStackFrameValuesProvider<TFrame>
    where TValue : class
  {
    public ILogger Logger { get; }
    
    [Injected] public IValueRoleFactory<TValue> RoleFactory { get; protected internal set; }

    [Injected] public IValueRenderers<TValue> ValueRenderers { get; protected internal set; }

    [Injected] public IValueMetadataProvider<TValue> ValueMetadataProvider { get; protected internal set; }
    
    [Injected] public IFramePhysicalAdapterFactory<TFrame> FramePhysicalAdapterFactory { get; protected internal set; }
    
    [Injected] public IExpressionEvaluators<TValue> ExpressionEvaluators2 { get; protected internal set; }
    
    [Injected] public IEnumerable<IAdditionalValuesProvider> AdditionalValuesProviders { get; protected internal set; }

    public StackFrameValuesProviderBase(ILogger logger)
    {
      Logger = logger;
    }

    public abstract int Priority { get; }

    public abstract bool IsApplicable(IStackFrame<TFrame> frame);

    public IValue GetActiveException(IStackFrame<TFrame> frame, IValueFetchOptions options)
    {
      var activeExceptionReference = GetActiveExceptionReference(frame, options);
      return activeExceptionReference == null
        ? null
        : activeExceptionReference.ToValue(RoleFactory, ValueRenderers, ValueMetadataProvider);
    }
    
    [CanBeNull]
    protected IValueReference<TValue> GetActiveExceptionReference(
      IStackFrame<TFrame> frame, IValueFetchOptions options)
    {
      // The active exception belongs to the thread, so every frame of a call stack reports the
      // same one. The cast throws if it is not a reference over TValue.
      return (IValueReference<TValue>)frame.CallStack.Thread.ActiveException;
    }
    
    public IValue GetThis(IStackFrame<TFrame> frame, IPresentationOptions options)
    {
      var thisReference = GetThisReference(frame, options);
      return thisReference == null 
        ? null 
        : thisReference.ToValue(RoleFactory, ValueRenderers, ValueMetadataProvider);
    }
    
    [CanBeNull]
    protected abstract IValueReference<TValue> GetThisReference(IStackFrame<TFrame> frame, IPresentationOptions options);

    public virtual IEnumerable<IValue> GetLocalVariables2(
      IStackFrame<TFrame> frame, IPresentationOptions options)
    {
      // Conversion is lazy: references are turned into values only as the result is enumerated.
      return GetLocalVariablesReferences(frame, options)
        .ToValues(RoleFactory, ValueRenderers, ValueMetadataProvider);
    }


    public abstract IEnumerable<IValueReference<TValue>> GetLocalVariablesReferences(
      IStackFrame<TFrame> frame, IPresentationOptions options);

    public IEnumerable<IValue> GetArguments2(IStackFrame<TFrame> frame, IValueFetchOptions options)
    {
      return GetArgumentReferences(frame, options).ToValues(RoleFactory, ValueRenderers, ValueMetadataProvider);
    }

    public abstract IEnumerable<IValueReference<TValue>> GetArgumentReferences(
      IStackFrame<TFrame> frame, IValueFetchOptions options);

    public IValue EvaluateExpression(IStackFrame<TFrame> frame, string expression, IEvaluationOptions options)
    {
      // Evaluation goes through the frame, so the evaluators decide the scope; the result is
      // converted the same way as other references.
      var evalResult = ExpressionEvaluators2.Evaluate(frame, expression, options);
      return evalResult.ToValue(RoleFactory, ValueRenderers, ValueMetadataProvider);
    }

    /// <summary>
    /// Yields values lazily in provider order, checking the lifetime before each one; once the
    /// lifetime ends, enumeration throws instead of finishing.
    /// </summary>
    public IEnumerable<IValueEntity> GetExtraFrameValues(
      IStackFrame<TFrame> stackFrameBase, Lifetime lifetime)
    {
      foreach (var provider in AdditionalValuesProviders)
      {
        var values = provider.GetAdditionalLocals(stackFrameBase, lifetime);
        foreach (var value in values)
        {
          lifetime.ThrowIfNotAlive();
          yield return value;
        }
      }
    }
  }
}
