/*
 * Shared base for invoking instance methods in the debuggee. The two short overloads funnel into
 * the full one, passing null for both type overrides. The full overload works out the target and
 * argument types, asks the resolver for the matching method, and passes the resolution, the target
 * and the argument values to the abstract RuntimeInvoke that each runtime supplies. Subclasses
 * reach the resolver, the metadata provider and the logger through protected properties.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.Services;
using TypeSystem;

namespace Mono.Debugging.Evaluation.RuntimeInvocation
{
  /// <summary>
  /// The base of a runtime's invocator: an instance method called by name is resolved on the runtime
  /// types of the target and the arguments (or the types given instead), then called through the
  /// runtime's own <see cref="RuntimeInvoke"/>.
  /// </summary>
  public abstract class RuntimeInvocator<TValue> : IRuntimeInvocator<TValue> where TValue : class
  {
    protected RuntimeInvocator([NotNull] IDebuggerMethodResolver resolver, [NotNull] IValueMetadataProvider<TValue> valueMetadataProvider,
      [NotNull] ILogger logger)
    {
      Resolver = resolver;
      ValueMetadataProvider = valueMetadataProvider;
      Logger = logger;
    }

    [NotNull] protected IDebuggerMethodResolver Resolver { get; }

    [NotNull] protected IValueMetadataProvider<TValue> ValueMetadataProvider { get; }

    [NotNull] protected ILogger Logger { get; }

    public abstract InvocationResult<TValue> RuntimeInvoke(IStackFrame stackFrame, IValueFetchOptions options, InvocationInfo<TValue> invocationInfo);

    /// <summary>
    /// No target or argument type overrides and no generic method type arguments.
    /// </summary>
    public InvocationResult<TValue> InvokeInstanceMethod(IStackFrame stackFrame, IValueFetchOptions options, TValue target, string methodName,
      params TValue[] argValues) =>
      InvokeInstanceMethod(stackFrame, options, null, target, methodName, Array.Empty<IReifiedType>(), null, argValues);

    /// <summary>
    /// Like the overload above, but with explicit generic method type arguments.
    /// </summary>
    public InvocationResult<TValue> InvokeInstanceMethod(IStackFrame stackFrame, IValueFetchOptions options, TValue target, string methodName,
      IReifiedType[] invocationTypeArgs, params TValue[] argValues) =>
      InvokeInstanceMethod(stackFrame, options, null, target, methodName, invocationTypeArgs, null, argValues);

    public InvocationResult<TValue> InvokeInstanceMethod(IStackFrame stackFrame, IValueFetchOptions options, IReifiedType targetTypeOverride,
      TValue target, string methodName, IReifiedType[] invocationTypeArgs, IReifiedType[] argTypesOverride, params TValue[] argValues)
    {
      // An override lets a caller resolve against a chosen type instead of the value's runtime
      // type.
      var targetType = targetTypeOverride ?? ValueMetadataProvider.GetReifiedType(target, stackFrame);
      var argTypes = argTypesOverride ??
                     argValues.Select(value => value == null ? null : (IReifiedType)ValueMetadataProvider.GetReifiedType(value, stackFrame)).ToArray();
      // A null invocationTypeArgs is treated as none. ThrowIfFailed turns a failed resolution into
      // an exception, so RuntimeInvoke is reached only for a resolved method.
      var resolution = Resolver.ResolveInstanceMethod(stackFrame, methodName, targetType, invocationTypeArgs ?? Array.Empty<IReifiedType>(), argTypes)
        .ThrowIfFailed();
      return RuntimeInvoke(stackFrame, options, new InvocationInfo<TValue>(resolution, target, argValues));
    }
  }
}
