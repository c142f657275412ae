/*
 * Invokes a method given in the lightweight metadata model on a live debuggee value. It unwraps
 * the lite wrappers to metadata-reader types and works out the constructed declaring type. It then
 * packages a successful overload resolution and hands it to CorRuntimeInvocator under the
 * session's evaluation options.
 */
using System.Linq;
using JetBrains.Debugger.CorApi;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation.OverloadResolution;
using Mono.Debugging.Evaluation.RuntimeInvocation;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.MetadataLite.Services;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.RuntimeInvocation;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.MetadataLite;

[DebuggerSessionComponent(typeof(CorDebuggerType))]
public class CorMetadataLiteInvocator : IMetadataLiteInvocator<ICorValue>
{
  [Injected]
  public ILogger Logger { get; protected internal set; }

  [Injected]
  public CorRuntimeInvocator Invocator { get; protected internal set; }

  public ICorValue CallMethod(IStackFrame frame, IValueFetchOptions options, IMetadataTypeLite constructedType, IMetadataMethodLite method, IMetadataTypeLite[] methodTypeArguments,
    ICorValue thisObject, params ICorValue[] arguments)
  {
    IMetadataMethod metadataMethod = ((JetMetadataMethodLite)method).Method;
    var realOptions = frame.DebuggerSession.EvaluationOptions.Apply(options);
    IMetadataType metadataType = ((JetMetadataTypeLite)constructedType).MetadataType;

    // Looks for the instantiated declaring type among the object's base types; for example,
    // calling a Base<T> method on a Derived that extends Base<int> matches Base<int>, so the call
    // binds T to int.
    IMetadataType declaringType = metadataType.GetBaseTypes().FirstOrDefault(type => type is IMetadataClassType classType && classType.Type.Equals(metadataMethod.DeclaringType));
    if (declaringType == null)
    {
      // Fallback: apply the object type's own generic arguments, or none, to the method's
      // declaring type, and log a warning because no base type matched.
      IMetadataType methodDeclaredType = MetadataTypeUtil.MakeGenericType(metadataMethod.DeclaringType.ToClassType(), metadataType.GetGenericArgumentsForType() ?? new IMetadataType[0]);
      Logger.Warn($"The method {metadataMethod} doesn't belong to the type {metadataType} of the object. Trying to use method's declared type {methodDeclaredType}");
      declaringType = methodDeclaredType;
    }

    var invocationInfo = new InvocationInfo<ICorValue>(ResolutionResult<IMetadataType, IMetadataMethod>.Success(ResolutionMethodInfo.Create(metadataMethod, declaringType), [..methodTypeArguments.Select(typeArgLite => ((JetMetadataTypeLite)typeArgLite).MetadataType)]),
      thisObject, arguments);

    // The invocation's Result is read synchronously, and a null result is reported as a void value
    // instead of null.
    return Invocator.RuntimeInvoke(frame, realOptions, invocationInfo).Result ?? SimpleCorValue.Create(SharpGenUtil.ICorDebugVoidValue.Instance);
  }
}
