/*
 * Builds deferred values that become debuggee values only when Marshal is given a stack frame and
 * fetch options. Byte arrays, strings, ints, longs, type objects and value arrays are wrapped
 * together with the factory call that will create them. Callables pair a metadata method with
 * deferred arguments. When called, they marshal each argument in order and invoke the method
 * either statically through a reified type or on an object role. Because a callable is itself
 * marshallable, one call's result can be another call's argument, and that inner call runs only
 * when the outer one is marshalled.
 */
using System;
using System.Linq;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.Services;
using Mono.Debugging.TypeSystem;

namespace Mono.Debugging.Marshallable
{
  public static class ValueMarshallers
  {
    /// <summary>
    /// Marshal returns this value unchanged and ignores the frame and the options.
    /// </summary>
    public static IMarshallableValue<TValue> Value<TValue>(TValue value) => new ReadyValue<TValue>(value);

    public static IMarshallableValue<TValue> ByteArray<TValue>(this IValueFactory<TValue> factory, byte[] array)
    {
      // Nothing is created in the debuggee yet; CreateByteArray is called again on each Marshal
      // call, with the captured array.
      return new MarshallableValue<TValue, byte[]>(factory, array, (f, frame, options, sourceValue) => f.CreateByteArray(frame, options, sourceValue));
    }

    public static IMarshallableValue<TValue> String<TValue>(this IValueFactory<TValue> factory, string str)
    {
      return new MarshallableValue<TValue, string>(factory, str, (f, frame, options, sourceValue) => f.CreateString(frame, options, sourceValue));
    }

    public static IMarshallableValue<TValue> Int<TValue>(this IValueFactory<TValue> factory, int i)
    {
      return new MarshallableValue<TValue, int>(factory, i, (f, frame, options, sourceValue) => f.CreatePrimitive(frame, options, sourceValue));
    }

    public static IMarshallableValue<TValue> Long<TValue>(this IValueFactory<TValue> factory, long l)
    {
      return new MarshallableValue<TValue, long>(factory, l, (f, frame, options, sourceValue) => f.CreatePrimitive(frame, options, sourceValue));
    }

    /// <summary>
    /// The params array itself is captured as the source; the role factory and element type are
    /// passed to CreateArray at marshal time.
    /// </summary>
    public static IMarshallableValue<TValue> ValueArray<TValue>(this IValueFactory<TValue> factory, IValueRoleFactory<TValue> roleFactory,
      IMetadataTypeLite elementType, params TValue[] values) where TValue : class
    {
      return new MarshallableArray<TValue, TValue[]>(factory, values, roleFactory, elementType, (f, rf, et, frame, options, sourceValue) => f.CreateArray(frame, options, rf, et, sourceValue));
    }

    public static IMarshallableValue<TValue> TypeObjectValue<TValue>(this IValueFactory<TValue> factory,
      IReifiedType<TValue> type)
    {
      // The factory is ignored here; the value comes from the reified type's own
      // GetTypeObjectValue.
      return new MarshallableValue<TValue, IReifiedType<TValue>>(factory, type,
        (_, frame, options, sourceValue) => sourceValue.GetTypeObjectValue(frame, options));
    }

    public static ICallable<TValue> ToCallable<TValue>(this IMetadataMethodLite methodLite, IReifiedType<TValue> reifiedType, params IMarshallableValue<TValue>[] args)
    {
      return new StaticMethodCallable<TValue>(reifiedType, methodLite, args);
    }

    public static ICallable<TValue> ToCallable<TValue>(this IMetadataMethodLite methodLite, IReifiedType<TValue> reifiedType, params TValue[] args)
    {
      return new StaticMethodCallable<TValue>(reifiedType, methodLite, args);
    }

    public static ICallable<TValue> ToInstanceCallable<TValue>(this IMetadataMethodLite methodLite, IObjectValueRole<TValue> thisValue,
      params IMarshallableValue<TValue>[] args) where TValue : class
    {
      return new InstanceMethodCallable<TValue>(methodLite, thisValue, args);
    }

    /// <summary>
    /// Captures a factory, a source value and a provider delegate, and applies the delegate to them
    /// each time Marshal runs.
    /// </summary>
    private class MarshallableValue<TValue, TSourceValue> : IMarshallableValue<TValue>
    {
      private readonly IValueFactory<TValue> myFactory;
      private readonly TSourceValue mySourceValue;
      private readonly Func<IValueFactory<TValue>, IStackFrame, IValueFetchOptions, TSourceValue, TValue> myValueProvider;

      internal MarshallableValue(IValueFactory<TValue> factory, TSourceValue sourceValue,
        Func<IValueFactory<TValue>, IStackFrame, IValueFetchOptions, TSourceValue, TValue> valueProvider)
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

    /// <summary>
    /// Same scheme as MarshallableValue, also carrying the role factory and element type that array
    /// creation needs.
    /// </summary>
    private class MarshallableArray<TValue, TSourceValue> : IMarshallableValue<TValue> where TValue : class
    {
      private readonly IValueFactory<TValue> myFactory;
      private readonly TSourceValue mySourceValue;
      private readonly IValueRoleFactory<TValue> myRoleFactory;
      private readonly IMetadataTypeLite myElementType;
      private readonly Func<IValueFactory<TValue>, IValueRoleFactory<TValue>, IMetadataTypeLite, IStackFrame, IValueFetchOptions, TSourceValue, TValue> myValueProvider;

      internal MarshallableArray(IValueFactory<TValue> factory, TSourceValue sourceValue, IValueRoleFactory<TValue> roleFactory, IMetadataTypeLite elementType,
        Func<IValueFactory<TValue>, IValueRoleFactory<TValue>, IMetadataTypeLite, IStackFrame, IValueFetchOptions, TSourceValue, TValue> valueProvider)
      {
        myValueProvider = valueProvider;
        myFactory = factory;
        mySourceValue = sourceValue;
        myRoleFactory = roleFactory;
        myElementType = elementType;
      }

      public TValue Marshal(IStackFrame frame, IValueFetchOptions options)
      {
        return myValueProvider(myFactory, myRoleFactory, myElementType, frame, options, mySourceValue);
      }
    }

    private class ReadyValue<TValue> : IMarshallableValue<TValue>
    {
      private readonly TValue myValue;

      public ReadyValue(TValue value)
      {
        myValue = value;
      }

      public TValue Marshal(IStackFrame frame, IValueFetchOptions options) => myValue;
    }


    /// <summary>
    /// Base for method calls: holds the method, its deferred arguments and optional generic
    /// arguments. Marshal simply performs the call, which lets a callable serve as another call's
    /// argument.
    /// </summary>
    private abstract class MethodCallable<TValue> : ICallable<TValue>, IMarshallableValue<TValue>
    {
      protected readonly IMetadataMethodLite Method;
      protected readonly IMarshallableValue<TValue>[] Arguments;
      /// <summary>
      /// Null means the method is called as it is; the field is not readonly because MakeGeneric
      /// assigns it after construction.
      /// </summary>
      protected IMetadataTypeLite[] GenericArguments;

      public abstract TValue Call(IStackFrame frame, IValueFetchOptions options);

      protected MethodCallable(IMetadataMethodLite method, params IMarshallableValue<TValue>[] arguments)
      {
        Method = method;
        Arguments = arguments;
      }

      public TValue Marshal(IStackFrame frame, IValueFetchOptions options) => Call(frame, options);

      /// <summary>
      /// Changes this instance and returns it, so calling MakeGeneric twice keeps only the last
      /// type list.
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

      public InstanceMethodCallable(IMetadataMethodLite method, IObjectValueRole<TValue> thisRole,
        params IMarshallableValue<TValue>[] arguments) : base(method, arguments)
      {
        myThisRole = thisRole;
      }

      public override TValue Call(IStackFrame frame, IValueFetchOptions options)
      {
        IMetadataMethodLite method = Method;
        // The method is instantiated anew on each call from the stored Method, which itself stays
        // unchanged.
        if (GenericArguments != null)
        {
          method = method.MakeGenericMethod(GenericArguments);
        }

        // Arguments are marshalled in array order before the call; a nested callable argument
        // performs its own call at this point.
        TValue[] arguments = Arguments.Select(arg => arg.Marshal(frame, options)).ToArray();
        return myThisRole.CallInstanceMethod(options, method, arguments);
      }
    }

    private class StaticMethodCallable<TValue> : MethodCallable<TValue>
    {
      private readonly IReifiedType<TValue> myReifiedType;

      /// <summary>
      /// Each plain value is wrapped with Value, so both constructors store the same kind of
      /// argument array.
      /// </summary>
      public StaticMethodCallable(IReifiedType<TValue> reifiedType, IMetadataMethodLite method, params TValue[] arguments)
        : base(method, arguments.Select(Value).ToArray())
      {
        myReifiedType = reifiedType;
      }
      public StaticMethodCallable(IReifiedType<TValue> reifiedType, IMetadataMethodLite method, params IMarshallableValue<TValue>[] arguments) : base(method, arguments)
      {
        myReifiedType = reifiedType;
      }

      public override TValue Call(IStackFrame frame, IValueFetchOptions options)
      {
        IMetadataMethodLite method = Method;
        if (GenericArguments != null)
        {
          method = method.MakeGenericMethod(GenericArguments);
        }

        TValue[] arguments = Arguments.Select(arg => arg.Marshal(frame, options)).ToArray();
        // The static call goes through the reified type and also receives the frame, while the
        // instance call gets only the options.
        return myReifiedType.CallStaticMethod(frame, options, method, arguments);
      }
    }
  }
}
