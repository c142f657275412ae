using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.Render;
using Mono.Debugging.Backend.Values.Render.ChildrenRenderers;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Commons.Values.ValueRoles;
using Mono.Debugging.Evaluation.OverloadResolution;
using Mono.Debugging.Evaluation.RuntimeInvocation;
using Mono.Debugging.Soft.CallStacks;
using Mono.Debugging.Soft.MetadataLite.SoftMetadataLite;
using Mono.Debugging.Soft.RuntimeInvocation;
using Mono.Debugging.Soft.TypeSystem;
using Mono.Debugging.Soft.Utils;
using Mono.Debugging.Soft.Values.ValueRoles;
using TypeSystem;
using TypeSystem.KnownTypes;

namespace Mono.Debugging.Soft.Values
{
  /// <summary>
  /// The services over the virtual machine's values: their roles (null, string, primitive, object),
  /// values made in the debuggee, their types, methods called in the frame's thread, and their
  /// children as the session's renderers give them.
  /// </summary>
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftValueServices : IValueServicesFacade<Value>, IValueRoleFactory<Value>, IValueFactory<Value>, IValueMetadataProvider<Value>,
    IMetadataLiteInvocator<Value>, IValueRenderers<Value>
  {
    private readonly SoftTypeUniverse myTypeUniverse;

    public SoftValueServices([NotNull] SoftTypeUniverse typeUniverse)
    {
      myTypeUniverse = typeUniverse;
      KnownTypes = new KnownTypes<Value>(typeUniverse, this, this, this);
    }

    [Injected] public IEnumerable<IChildrenRenderer<Value>> ChildrenRenderers { get; protected internal set; }
    [Injected] public SoftDebuggerMethodResolver MethodResolver { get; protected internal set; }

    public IValueRoleFactory<Value> RoleFactory => this;
    public IValueFactory<Value> ValueFactory => this;
    public IValueMetadataProvider<Value> ValueMetadataProvider => this;
    public IValueRenderers<Value> ValueRenderers => this;
    public ITypeUniverse TypeUniverse => myTypeUniverse;
    public IKnownTypes<Value> KnownTypes { get; }

    public IValueRole GetPrimaryRole(IValueReference<Value> reference, IValueFetchOptions options)
    {
      var value = reference.GetValue(options);
      return value switch
      {
        null or PrimitiveValue { Value: null } => new NullRole(reference,
          myTypeUniverse.GetReifiedType(((SoftMetadataTypeLite)reference.DeclaredType)?.Mirror ?? Corlib(reference.OriginatingFrame).GetType("System.Object"))),
        StringMirror stringMirror => new StringRole(reference, myTypeUniverse.GetReifiedType(stringMirror.Type), options, this),
        PrimitiveValue primitive => new PrimitiveRole(reference, myTypeUniverse.GetReifiedType(GetPrimitiveType(primitive, reference.OriginatingFrame))),
        ArrayMirror array => new SoftArrayValueRole(reference, myTypeUniverse.GetReifiedType(array.Type), this, options),
        _ => new SoftObjectValueRole(reference, myTypeUniverse.GetReifiedType(((SoftMetadataTypeLite)GetValueType(value)).Mirror), options, this, this)
      };
    }

    public IObjectValueRole<Value> CreateObjectRole(IValueReference<Value> reference, IReifiedType<Value> type, IValueFetchOptions creationOptions, bool boxing) =>
      new SoftObjectValueRole(reference, type, creationOptions, this, this);

    public bool IsValid(Value value) => value is not ObjectMirror { IsCollected: true };

    /// <summary>A primitive value; a decimal, which the evaluator reads as a literal's primitive too, is a struct made in the debuggee.</summary>
    public Value CreatePrimitive(IStackFrame frame, IValueFetchOptions options, object value) =>
      value is decimal d ? CreateDecimal(frame, options, d) : VirtualMachine(frame).CreateValue(value);

    public Value CreateString(IStackFrame frame, IValueFetchOptions options, string s) => frame.GetSoftFrame().Domain.CreateString(s);

    /// <summary>A new array of the element type, made by the debuggee's Array.CreateInstance (the protocol makes none).</summary>
    public Value CreateSzArray(IStackFrame frame, IValueFetchOptions options, IMetadataTypeLite elementType, int length)
    {
      var array = Corlib(frame).GetType("System.Array");
      var createInstance = array.GetMethods().First(x => x.Name == "CreateInstance" && x.GetParameters() is { Length: 2 } parameters &&
                                                          parameters[1].ParameterType.FullName == "System.Int32");
      var thread = frame.GetSoftFrame().Thread;
      return Call(thread, () => array.InvokeMethod(thread, createInstance, new Value[] { ((SoftMetadataTypeLite)elementType).Mirror.GetTypeObject(), CreatePrimitive(frame, options, length) },
        InvokeOptions.DisableBreakpoints | InvokeOptions.SingleThreaded));
    }

    public Value CreateNullReference(IStackFrame frame, IValueFetchOptions options) => VirtualMachine(frame).CreateValue(null);

    public Value CreateNullReference(IStackFrame frame, IValueFetchOptions options, IMetadataTypeLite type) => VirtualMachine(frame).CreateValue(null);

    /// <summary>A new object of the type: its constructor that takes the arguments runs in the frame's thread (a struct without arguments needs none).</summary>
    public Value CreateObjectWithConstructorIfNeeded(IStackFrame stackFrame, IEvaluationOptions options, IMetadataTypeLite type, Value[] args)
    {
      var mirror = ((SoftMetadataTypeLite)type).Mirror;
      var resolution = MethodResolver.ResolveConstructor(stackFrame, myTypeUniverse.GetReifiedType(mirror),
        args.Select(x => x is PrimitiveValue { Value: null } ? null : myTypeUniverse.GetReifiedType(((SoftMetadataTypeLite)GetValueType(x)).Mirror)).ToArray());
      var constructor = ((ResolutionResult<TypeMirror, MethodMirror>)resolution.ThrowIfFailed()).SelectedCandidate.Method;
      var thread = stackFrame.GetSoftFrame().Thread;
      return Call(thread, () => mirror.NewInstance(thread, constructor, Box(stackFrame, constructor, args), InvokeOptions.DisableBreakpoints | InvokeOptions.SingleThreaded));
    }

    public Value CreateByteArray(IStackFrame frame, IValueFetchOptions options, byte[] values)
    {
      var array = (ArrayMirror)CreateSzArray(frame, options, Corlib(frame).GetType("System.Byte").ToLite(), values.Length);
      array.SetValues(0, values.Select(x => (Value)VirtualMachine(frame).CreateValue(x)).ToArray());
      return array;
    }

    /// <summary>A decimal made in the debuggee from its 96-bit integer's three parts, its sign and its scale.</summary>
    public Value CreateDecimal(IStackFrame frame, IValueFetchOptions options, decimal d)
    {
      var parts = decimal.GetBits(d);
      var type = Corlib(frame).GetType("System.Decimal").ToLite();
      var args = new object[] { parts[0], parts[1], parts[2], parts[3] < 0, (byte)(parts[3] >> 16) };
      return CreateObjectWithConstructorIfNeeded(frame, (IEvaluationOptions)options, type, args.Select(x => CreatePrimitive(frame, options, x)).ToArray());
    }

    public IMetadataTypeLite GetValueType(Value value) => value switch
    {
      ObjectMirror objectMirror => objectMirror.Type.ToLite(),
      StructMirror structMirror => structMirror.Type.ToLite(),
      PrimitiveValue { Value: { } primitive } => value.VirtualMachine.RootDomain.Corlib.GetType(primitive.GetType().FullName).ToLite(),
      _ => null
    };

    /// <summary>Calls the method in the frame's thread, without stopping at breakpoints and with the other threads suspended.</summary>
    public Value CallMethod(IStackFrame frame, IValueFetchOptions options, IMetadataTypeLite constructedType, IMetadataMethodLite method,
      IMetadataTypeLite[] methodTypeArguments, Value thisObject, params Value[] arguments)
    {
      var thread = frame.GetSoftFrame().Thread;
      var mirror = ((SoftMetadataMethodLite)method).Mirror;
      if (methodTypeArguments.Length > 0)
        mirror = mirror.MakeGenericMethod(methodTypeArguments.Select(x => ((SoftMetadataTypeLite)x).Mirror).ToArray());
      const InvokeOptions invokeOptions = InvokeOptions.DisableBreakpoints | InvokeOptions.SingleThreaded;
      arguments = Box(frame, mirror, arguments);
      if (!mirror.IsStatic && IsBoxedBy(mirror.DeclaringType))
        thisObject = thisObject.BoxIfNeeded(frame, (SoftDebuggerSession)frame.DebuggerSession);
      return Call(thread, () => thisObject switch
      {
        ObjectMirror objectMirror => objectMirror.InvokeMethod(thread, mirror, arguments, invokeOptions),
        StructMirror structMirror => structMirror.InvokeMethod(thread, mirror, arguments, invokeOptions),
        PrimitiveValue primitive when !mirror.IsStatic => primitive.InvokeMethod(thread, mirror, arguments, invokeOptions),
        _ => ((SoftMetadataTypeLite)constructedType).Mirror.InvokeMethod(thread, mirror, arguments, invokeOptions)
      });
    }

    /// <summary>
    /// A call in the thread. The runtime answers a call before the thread is suspended again, and reads no frame values of a
    /// thread that is not; so the thread's frames, which the call drops, are fetched again, which the runtime answers only
    /// once the thread is suspended, before a frame is read.
    /// </summary>
    private static Value Call(ThreadMirror thread, Func<Value> call)
    {
      try
      {
        return call();
      }
      finally
      {
        thread.GetFrames();
      }
    }

    /// <summary>The arguments, each value-type value passed to a parameter of a reference type boxed in the debuggee.</summary>
    private static Value[] Box(IStackFrame frame, MethodMirror method, Value[] arguments)
    {
      var parameters = method.GetParameters();
      return arguments.Select((x, i) => i < parameters.Length && IsBoxedBy(parameters[i].ParameterType)
        ? x.BoxIfNeeded(frame, (SoftDebuggerSession)frame.DebuggerSession)
        : x).ToArray();
    }

    /// <summary>Whether a value-type value is boxed to be of the type: Object, ValueType, Enum and the interfaces.</summary>
    private static bool IsBoxedBy(TypeMirror type) => type.IsInterface || type.FullName is "System.Object" or "System.ValueType" or "System.Enum";

    public IValueEntity GetValueStubForException(Exception exception, string name, IStackFrame frame) => throw exception;

    public IEnumerable<IValueEntity> GetChildren(IValueRole role, IMetadataTypeLite instanceType, IPresentationOptions options, CancellationToken token) =>
      ChildrenRenderersUtil.RenderChildren(ChildrenRenderers, role, instanceType, options, token);

    private static VirtualMachine VirtualMachine(IStackFrame frame) => frame.GetSoftFrame().VirtualMachine;

    private static AssemblyMirror Corlib(IStackFrame frame) => frame.GetSoftFrame().Domain.Corlib;

    private static TypeMirror GetPrimitiveType(PrimitiveValue value, IStackFrame frame) => Corlib(frame).GetType(value.Value.GetType().FullName);

    private abstract class RoleBase : IValueRole<Value>
    {
      protected RoleBase(IValueReference<Value> reference, IReifiedType type)
      {
        ValueReference = reference;
        ReifiedType = type;
      }

      public IValueReference<Value> ValueReference { get; }
      IValueReference IValueRole.ValueReference => ValueReference;
      public IReifiedType ReifiedType { get; }
      protected Value Value => ValueReference.GetValue(new EvaluationOptions());
    }

    private sealed class NullRole : RoleBase, INullValueRole
    {
      public NullRole(IValueReference<Value> reference, IReifiedType type) : base(reference, type) { }
    }

    /// <summary>A string, which is an object in the debuggee: as one, its fields, properties and methods are read.</summary>
    private sealed class StringRole : RoleBase, IStringValueRole<Value>, IMutableToObjectValueRole<Value>
    {
      private readonly IValueFetchOptions myOptions;
      private readonly SoftValueServices myServices;

      public StringRole(IValueReference<Value> reference, IReifiedType type, IValueFetchOptions options, SoftValueServices services) : base(reference, type)
      {
        myOptions = options;
        myServices = services;
      }

      public string GetString() => ((StringMirror)Value).Value;
      public IObjectValueRole<Value> ToObject() => new SoftObjectValueRole(ValueReference, ReifiedType, myOptions, myServices, myServices);
    }

    private sealed class PrimitiveRole : RoleBase, IPrimitiveValueRole<Value>
    {
      public PrimitiveRole(IValueReference<Value> reference, IReifiedType type) : base(reference, type) { }
      public object GetPrimitive() => ((PrimitiveValue)Value).Value;
    }
  }
}
