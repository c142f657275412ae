/*
 * Drives the runtime's reflection inside the debuggee for the debugger. Each method builds its
 * arguments as debuggee values, picks a reflection method by name and parameter shape, and calls
 * it with the session's evaluation options set to allow full invokes. Types come from KnownTypes
 * for the frame's application domain, so every call runs in the domain of the frame it is given.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Backend;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using TypeSystem;
using TypeSystem.KnownTypes;

namespace Mono.Debugging.Client
{
  /// <summary>
  /// Runs the debugger's helpers through the runtime's own reflection: <c>Assembly.Load</c> for
  /// assemblies, <c>Type.MakeArrayType</c> and the type objects of the type universe for types. The
  /// runtime gives the debugger's helper type.
  /// </summary>
  public abstract class DebuggingHelper<TValue> : IDebuggingHelper<TValue> where TValue : class
  {
    private const string LinqAssemblyName = "System.Core";

    protected DebuggingHelper([NotNull] KnownTypes<TValue> knownTypes) => KnownTypes = knownTypes;

    [NotNull] public KnownTypes<TValue> KnownTypes { get; }

    public void LoadLinq(IStackFrame frame)
    {
      var options = InvokeOptions(frame);
      // The assembly name is first created as a debuggee string. The Load chosen is the
      // one-parameter overload that takes a string, and its result is discarded.
      var name = KnownTypes.ValueFactory.CreateString(frame, options, LinqAssemblyName);
      KnownTypes.ForDomain(frame.GetAppDomainId()).Assembly.ReifiedType.CallStaticMethod(frame, options,
        method => method.Name == "Load" && method.Parameters.Length == 1 && method.Parameters[0].Type.IsString(), name);
    }

    public TValue GetTypeObject(IStackFrame frame, IMetadataType type)
    {
      // The universe returns an untyped reified type, and the cast to this helper's value type
      // throws InvalidCastException if the type is of another kind.
      var reifiedType = (IReifiedType<TValue>)frame.DebuggerSession.TypeUniverse.GetReifiedType(frame.GetAppDomainId(), type.ToLite());
      return reifiedType.GetTypeObjectValue(frame, InvokeOptions(frame));
    }

    public TValue MakeArrayType(IStackFrame frame, TValue elementTypeObject)
    {
      var typeType = KnownTypes.ForDomain(frame.GetAppDomainId()).Type.ReifiedType.MetadataType;
      // First throws InvalidOperationException when Type has no parameterless MakeArrayType. The
      // element's type object then becomes the receiver, with no generic or call arguments.
      var makeArrayType = typeType.GetMethods().First(method => method.Name == "MakeArrayType" && method.Parameters.Length == 0);
      return KnownTypes.Invocator.CallMethod(frame, InvokeOptions(frame), typeType, makeArrayType, [], elementTypeObject);
    }

    public TValue LoadAssembly(IStackFrame frame, byte[] assembly, byte[] symbols)
    {
      var options = InvokeOptions(frame);
      var factory = KnownTypes.ValueFactory;
      var assemblyValue = factory.CreateByteArray(frame, options, assembly);
      // Without symbols a null reference is passed instead, so the two-parameter byte[] Load
      // overload is still the one called.
      var symbolsValue = symbols != null ? factory.CreateByteArray(frame, options, symbols) : factory.CreateNullReference(frame, options);
      return KnownTypes.ForDomain(frame.GetAppDomainId()).Assembly.ReifiedType.CallStaticMethod(frame, options,
        method => method.Name == "Load" && method.Parameters.Length == 2 && method.Parameters.All(parameter => IsByteArray(parameter.Type)),
        assemblyValue, symbolsValue);
    }

    public TValue LoadAssemblyFromLocation(IStackFrame frame, string assemblyLocation)
    {
      var options = InvokeOptions(frame);
      var path = KnownTypes.ValueFactory.CreateString(frame, options, assemblyLocation);
      // LoadFrom takes a file path, which is first created as a debuggee string.
      return KnownTypes.ForDomain(frame.GetAppDomainId()).Assembly.ReifiedType.CallStaticMethod(frame, options,
        method => method.Name == "LoadFrom" && method.Parameters.Length == 1 && method.Parameters[0].Type.IsString(), path);
    }

    public abstract IReifiedType<TValue> GetHelperType(IStackFrame frame, IValueFetchOptions options);

    /// <summary>The session's evaluation options, with calls into the debuggee allowed.</summary>
    [NotNull]
    protected static IValueFetchOptions InvokeOptions([NotNull] IStackFrame frame) => frame.DebuggerSession.EvaluationOptions.AllowFullInvokes();

    /// <summary>
    /// Checks only that the type is an array with System.Byte elements, so any byte array parameter
    /// matches.
    /// </summary>
    private static bool IsByteArray(IMetadataTypeLite type) => type.IsArray && type.ElementType?.FullName == "System.Byte";
  }
}
