/*
 * Wraps values meant for the debuggee into deferred marshallable values and method calls that are
 * built only when Marshal or Call is given a stack frame and fetch options. The factory helpers
 * capture a source value plus a provider delegate. At that time the delegate asks an
 * IValueFactory, or a reified type, to build the target value, while Value wraps an existing value
 * unchanged. A method callable holds a metadata method and marshallable arguments. Each call
 * marshals every argument in order against the same frame and options and then invokes the method.
 * Because a callable is itself marshallable, one call's result can serve as another call's
 * argument.
 */
using Mono.Debugging.Evaluation;
using System;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Backend;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.TypeSystemCore;
using Mono.Debugging.Values;
using MetadataLite.API;
using MetadataLite.Services;
using TypeSystem;

namespace Marshallable
{
  public static class ValueMarshallers
  {
    /// <summary>
    /// Wraps a value already in the target's representation, so marshalling returns it as is,
    /// whatever frame and options are passed.
    /// </summary>
    public static IMarshallableValue<TValue> Value<TValue>(TValue value)
    {
      return new ReadyValue<TValue>(value);
    }

    /// <summary>
    /// The array is held until Marshal, when the factory creates the byte array for the frame given
    /// then; each Marshal runs the factory again, since nothing is cached here.
    /// </summary>
    public static IMarshallableValue<TValue> ByteArray<TValue>(this IValueFactory<TValue> factory, byte[] array)
    {
      return new MarshallableValue<TValue, byte[]>(factory, array, (f, frame, options, sourceValue) =>
      {
        return f.CreateByteArray(frame, options, sourceValue);
      });
    }

    public static IMarshallableValue<TValue> String<TValue>(this IValueFactory<TValue> factory, string str)
    {
      return new MarshallableValue<TValue, string>(factory, str, (f, frame, options, sourceValue) =>
      {
        return f.CreateString(frame, options, sourceValue);
      });
    }

    /// <summary>
    /// Int and Long pass their number to CreatePrimitive through the captured parameter, which
    /// holds the same value as the stored source value.
    /// </summary>
    public static IMarshallableValue<TValue> Int<TValue>(this IValueFactory<TValue> factory, int i)
    {
      return new MarshallableValue<TValue, int>(factory, i, (f, frame, options, sourceValue) =>
      {
        return f.CreatePrimitive(frame, options, i);
      });
    }

    public static IMarshallableValue<TValue> Long<TValue>(this IValueFactory<TValue> factory, long l)
    {
      return new MarshallableValue<TValue, long>(
        factory,
        l,
        (f, frame, options, sourceValue) => { return f.CreatePrimitive(frame, options, l); });
    }

    /// <summary>
    /// The role factory and element type are captured by the provider so CreateArray can build a
    /// typed array of the given values when marshalled; calling with no values gives an empty
    /// source array.
    /// </summary>
    public static IMarshallableValue<TValue> ValueArray<TValue>(this IValueFactory<TValue> factory,
      IValueRoleFactory<TValue> roleFactory,
      IMetadataTypeLite elementType, params TValue[] values) where TValue : class
    {
      return new MarshallableValue<TValue, TValue[]>(
        factory,
        values,
        (f, frame, options, sourceValue) => { return f.CreateArray(frame, options, roleFactory, elementType, sourceValue); });
    }

    /// <summary>
    /// The factory is stored but the provider does not use it: the reified type itself supplies its
    /// type object for the frame and options.
    /// </summary>
    public static IMarshallableValue<TValue> TypeObjectValue<TValue>(this IValueFactory<TValue> factory,
      IReifiedType<TValue> type)
    {
      return new MarshallableValue<TValue, IReifiedType<TValue>>(
        factory,
        type,
        (f, frame, options, sourceValue) => { return type.GetTypeObjectValue(frame, options); });
    }

    public static ICallable<TValue> ToCallable<TValue>(this IMetadataMethodLite methodLite,
      IReifiedType<TValue> reifiedType, params IMarshallableValue<TValue>[] args)
    {
      return new StaticMethodCallable<TValue>(reifiedType, methodLite, args);
    }

    /// <summary>
    /// Overload taking ready values: each argument is wrapped through Value, so it is passed
    /// unchanged when the call runs.
    /// </summary>
    public static ICallable<TValue> ToCallable<TValue>(this IMetadataMethodLite methodLite,
      IReifiedType<TValue> reifiedType, params TValue[] args)
    {
      return new StaticMethodCallable<TValue>(reifiedType, methodLite, args);
    }

    /// <summary>
    /// The call is dispatched on the given object role rather than on a reified type, and nothing
    /// runs until Call or Marshal.
    /// </summary>
    public static ICallable<TValue> ToInstanceCallable<TValue>(this IMetadataMethodLite methodLite,
      IObjectValueRole<TValue> thisValue, params IMarshallableValue<TValue>[] args) where TValue : class
    {
      return new InstanceMethodCallable<TValue>(methodLite, thisValue, args);
    }

    private class MarshallableValue<TValue, TSourceValue> : IMarshallableValue<TValue>
    {
      private readonly IValueFactory<TValue> myFactory;
      private readonly TSourceValue mySourceValue;
      /// <summary>
      /// Receives the factory, frame, options and stored source value, and returns the built target
      /// value.
      /// </summary>
      private readonly Func<IValueFactory<TValue>, IStackFrame, IValueFetchOptions, TSourceValue, TValue> myValueProvider;

      internal MarshallableValue([NotNull] IValueFactory<TValue> factory, TSourceValue sourceValue,
        [NotNull] Func<IValueFactory<TValue>, IStackFrame, IValueFetchOptions, TSourceValue, TValue> valueProvider)
      {
        myValueProvider = valueProvider;
        myFactory = factory;
        mySourceValue = sourceValue;
      }

      public TValue Marshal(IStackFrame frame, IValueFetchOptions options)
      {
        return myValueProvider(myFactory, frame, options, mySourceValue);
      }
    }

    private class ReadyValue<TValue> : IMarshallableValue<TValue>
    {
      private readonly TValue myValue;

      public ReadyValue(TValue value)
      {
        myValue = value;
      }

      public TValue Marshal(IStackFrame frame, IValueFetchOptions options)
      {
        return myValue;
      }
    }

    /// <summary>
    /// Marshalling a callable performs the call, so callables can be nested as arguments of other
    /// callables.
    /// </summary>
    private abstract class MethodCallable<TValue> : ICallable<TValue>, IMarshallableValue<TValue>
    {
      protected readonly IMetadataMethodLite Method;
      protected readonly IMarshallableValue<TValue>[] Arguments;
      /// <summary>
      /// Null means non-generic; MakeGeneric sets it and each Call reads it.
      /// </summary>
      protected IMetadataTypeLite[] GenericArguments;

      public abstract TValue Call(IStackFrame frame, IValueFetchOptions options);

      protected MethodCallable(IMetadataMethodLite method, params IMarshallableValue<TValue>[] arguments)
      {
        Method = method;
        Arguments = arguments;
      }

      public TValue Marshal(IStackFrame frame, IValueFetchOptions options)
      {
        return Call(frame, options);
      }

      /// <summary>
      /// Mutates this instance instead of making a copy, so every later Call, including calls made
      /// through earlier references, uses these type arguments; returning this allows chaining
      /// after ToCallable.
      /// </summary>
      public ICallable<TValue> MakeGeneric(params IMetadataTypeLite[] genericArguments)
      {
        GenericArguments = genericArguments;
        return this;
      }
    }

    private class InstanceMethodCallable<TValue> : MethodCallable<TValue> where TValue : class
    {
      private readonly IObjectValueRole<TValue> myThisRole;

      public InstanceMethodCallable(IMetadataMethodLite method, [NotNull] IObjectValueRole<TValue> thisRole,
        params IMarshallableValue<TValue>[] arguments) : base(method, arguments)
      {
        myThisRole = thisRole;
      }

      public override TValue Call(IStackFrame frame, IValueFetchOptions options)
      {
        var method = Method;
        // The generic instantiation is redone at each call from the stored method, which leaves
        // Method untouched.
        if (GenericArguments != null) method = method.MakeGenericMethod(GenericArguments);
        // Arguments are marshalled in array order right before the call, each against the same
        // frame and options, so a nested callable argument runs its own call first.
        var args = Arguments
          .Select(arg => arg.Marshal(frame, options)).ToArray();
        return myThisRole.CallInstanceMethod(method, args);
      }
    }

    private class StaticMethodCallable<TValue> : MethodCallable<TValue>
    {
      private readonly IReifiedType<TValue> myReifiedType;

      public StaticMethodCallable(IReifiedType<TValue> reifiedType, IMetadataMethodLite method,
        params TValue[] arguments) : base(method, arguments.Select(Value).ToArray())
      {
        myReifiedType = reifiedType;
      }

      public StaticMethodCallable(IReifiedType<TValue> reifiedType, IMetadataMethodLite method,
        params IMarshallableValue<TValue>[] arguments) : base(method, arguments)
      {
        myReifiedType = reifiedType;
      }

      /// <summary>
      /// Same steps as the instance variant, but the method is called as a static method on the
      /// reified type, which also receives the frame and options.
      /// </summary>
      public override TValue Call(IStackFrame frame, IValueFetchOptions options)
      {
        var method = Method;
        if (GenericArguments != null) method = method.MakeGenericMethod(GenericArguments);

        var args = Arguments
          .Select(arg => arg.Marshal(frame, options)).ToArray();
        return myReifiedType.CallStaticMethod(frame, options, method, args);
      }
    }
  }
}
