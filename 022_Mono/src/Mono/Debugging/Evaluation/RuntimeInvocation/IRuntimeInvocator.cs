/*
 * Runs methods inside the debuggee for a stack frame. RuntimeInvoke takes a prepared
 * InvocationInfo, and the InvokeInstanceMethod overloads take a target value, a method name and
 * argument values. Each successive overload adds more control: first explicit generic type
 * arguments, then overrides for the target type and for the argument types.
 */
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using TypeSystem;

namespace Mono.Debugging.Evaluation.RuntimeInvocation
{
  public interface IRuntimeInvocator<TValue> where TValue : class
  {
    InvocationResult<TValue> RuntimeInvoke(
      IStackFrame stackFrame, IValueFetchOptions options, InvocationInfo<TValue> invocationInfo);

    InvocationResult<TValue> InvokeInstanceMethod(
      IStackFrame stackFrame,
      IValueFetchOptions options,
      TValue target,
      string methodName,
      params TValue[] argValues);

    InvocationResult<TValue> InvokeInstanceMethod(
      IStackFrame stackFrame,
      IValueFetchOptions options,
      TValue target,
      string methodName,
      IReifiedType[] invocationTypeArgs,
      params TValue[] argValues);

    /// <summary>
    /// The override parameters sit between the other arguments: targetTypeOverride comes before
    /// target, and argTypesOverride comes before argValues.
    /// </summary>
    InvocationResult<TValue> InvokeInstanceMethod(
      IStackFrame stackFrame,
      IValueFetchOptions options,
      IReifiedType targetTypeOverride,
      TValue target,
      string methodName,
      IReifiedType[] invocationTypeArgs,
      IReifiedType[] argTypesOverride,
      params TValue[] argValues);
  }
}
