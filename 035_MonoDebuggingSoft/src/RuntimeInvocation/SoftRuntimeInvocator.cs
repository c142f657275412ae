/*
 * Turns a method call requested by evaluation into a call in the debuggee. The
 * InvokeInstanceMethod overloads fill in any missing target or argument types by reifying the
 * values, and ask the method resolver for an overload. They then hand the resolution to
 * RuntimeInvoke, which rejects a failed resolution and passes the chosen owner type, method and
 * type arguments, in lite metadata form, to ValueServices.CallMethod. No state is kept between
 * calls, so the three injected services must be set before any call.
 */
using System.Linq;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation.OverloadResolution;
using Mono.Debugging.Evaluation.RuntimeInvocation;
using Mono.Debugging.Soft.MetadataLite.SoftMetadataLite;
using Mono.Debugging.Soft.TypeSystem;
using Mono.Debugging.Soft.Values;
using TypeSystem;

namespace Mono.Debugging.Soft.RuntimeInvocation
{
  /// <summary>Calls the methods that evaluation resolved in the frame's thread; an instance method by name is resolved on the target's type first.</summary>
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftRuntimeInvocator : IRuntimeInvocator<Value>
  {
    [Injected] public SoftValueServices ValueServices { get; protected internal set; }
    [Injected] public SoftTypeUniverse TypeUniverse { get; protected internal set; }
    [Injected] public SoftDebuggerMethodResolver MethodResolver { get; protected internal set; }

    public InvocationResult<Value> RuntimeInvoke(IStackFrame stackFrame, IValueFetchOptions options, InvocationInfo<Value> invocationInfo)
    {
      // The cast requires a resolution built over TypeMirror and MethodMirror; any other
      // resolution type throws an InvalidCastException here.
      var resolution = (ResolutionResult<TypeMirror, MethodMirror>)invocationInfo.ResolutionResult;
      // Any kind but Success becomes an EvaluatorException naming the resolver's description, or
      // the kind itself when there is no description.
      if (resolution.Kind != ResolutionResultKind.Success)
        throw new Mono.Debugging.Evaluation.EvaluatorException("Method {0} is not found", resolution.Description ?? resolution.Kind.ToString());
      // The call goes to the selected candidate's owner type, and its method type arguments come
      // from the resolution, not from invocationInfo.
      var result = ValueServices.CallMethod(stackFrame, options, resolution.SelectedCandidate.OwnerType.ToLite(), resolution.SelectedCandidate.Method.ToLite(),
        resolution.MethodTypeArguments.Select(x => x.ToLite()).ToArray(), invocationInfo.This, invocationInfo.Arguments.ToArray());
      return new InvocationResult<Value>(result);
    }

    public InvocationResult<Value> InvokeInstanceMethod(IStackFrame stackFrame, IValueFetchOptions options, Value target, string methodName, params Value[] argValues) =>
      InvokeInstanceMethod(stackFrame, options, null, target, methodName, new IReifiedType[0], null, argValues);

    public InvocationResult<Value> InvokeInstanceMethod(IStackFrame stackFrame, IValueFetchOptions options, Value target, string methodName,
      IReifiedType[] invocationTypeArgs, params Value[] argValues) =>
      InvokeInstanceMethod(stackFrame, options, null, target, methodName, invocationTypeArgs, null, argValues);

    public InvocationResult<Value> InvokeInstanceMethod(IStackFrame stackFrame, IValueFetchOptions options, IReifiedType targetTypeOverride, Value target,
      string methodName, IReifiedType[] invocationTypeArgs, IReifiedType[] argTypesOverride, params Value[] argValues)
    {
      var targetType = targetTypeOverride ?? Reify(target);
      // A primitive holding null is passed with no type instead of being reified. Example:
      // arguments (5, null) give [the reified type of 5, null].
      var argTypes = argTypesOverride ?? argValues.Select(x => x is PrimitiveValue { Value: null } ? null : Reify(x)).ToArray();
      var resolution = MethodResolver.ResolveInstanceMethod(stackFrame, methodName, targetType, invocationTypeArgs, argTypes);
      return RuntimeInvoke(stackFrame, options, new InvocationInfo<Value>(resolution, target, argValues));
    }

    /// <summary>
    /// The value's type must be a SoftMetadataTypeLite, or the cast throws; the universe then
    /// returns its one cached reified type for that mirror.
    /// </summary>
    private IReifiedType Reify(Value value) => TypeUniverse.GetReifiedType(((SoftMetadataTypeLite)ValueServices.GetValueType(value)).Mirror);
  }
}
