/*
 * Presents a debuggee type to the evaluator as its static fields, static properties, static
 * methods and System.Type object. The metadata lists the statics, and each becomes a reference
 * that reads or writes on demand through this object. Fields go through a no-invoke attempt first
 * and then the runtime-specific read and write; properties and methods are called through the
 * invocator. The type object is made by calling System.Type.GetType in the debuggee with the
 * assembly-qualified name, followed by MakeGenericType for a constructed generic type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging;
using Mono.Debugging.Backend;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.Services;

namespace TypeSystem
{
  /// <summary>
  /// A type of the debuggee in a runtime whose values are of the given type: its static fields are
  /// read and written by the runtime (a derived class), its static properties and methods are called
  /// through the invocator, its type object comes from the debugging helper.
  /// </summary>
  public abstract class ReifiedTypeBase<TValue> : IReifiedType<TValue> where TValue : class
  {
    /// <summary>
    /// All five services are held for the object's lifetime; the references made below reach them
    /// through their owner.
    /// </summary>
    protected ReifiedTypeBase([NotNull] IMetadataTypeLite metadataType, [NotNull] ITypeUniverse typeUniverse,
      [NotNull] IValueServicesFacade<TValue> valueServices, [NotNull] IMetadataLiteInvocator<TValue> invocator,
      [NotNull] IDebuggingHelper<TValue> debuggingHelper)
    {
      MetadataType = metadataType;
      TypeUniverse = typeUniverse;
      ValueServices = valueServices;
      Invocator = invocator;
      DebuggingHelper = debuggingHelper;
    }

    /// <summary>
    /// The metadata this type reifies; the static lists and method lookups walk its fields,
    /// properties and methods.
    /// </summary>
    public IMetadataTypeLite MetadataType { get; }

    [NotNull] public ITypeUniverse TypeUniverse { get; }

    [NotNull] public IValueServicesFacade<TValue> ValueServices { get; }

    [NotNull] protected IMetadataLiteInvocator<TValue> Invocator { get; }

    [NotNull] protected IDebuggingHelper<TValue> DebuggingHelper { get; }

    public abstract IReifiedType Base { get; }

    /// <summary>
    /// Null, so the type is the top of the hierarchy that its static and type-object references
    /// hang from.
    /// </summary>
    public IDebuggerHierarchyObject Parent => null;

    /// <summary>The value of the static field: read without running the type's initializer in the debuggee when the derived class can, else by the runtime.</summary>
    [NotNull]
    public TValue ReadStaticField([NotNull] IMetadataFieldLite field, [NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options) =>
      TryReadStaticCtorNoInvokes(field, frame, options, out var value) ? value : DoReadStaticField(field, frame, options);

    /// <summary>Reads the static field where the debuggee need not run; false when it cannot be read so.</summary>
    protected virtual bool TryReadStaticCtorNoInvokes([NotNull] IMetadataFieldLite field, [NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options, out TValue result)
    {
      // By default nothing is read without invoking, so ReadStaticField falls through to
      // DoReadStaticField unless a derived class overrides this.
      result = null;
      return false;
    }

    /// <summary>
    /// The runtime's read of the field, used whenever the no-invoke read declines.
    /// </summary>
    [NotNull]
    protected abstract TValue DoReadStaticField([NotNull] IMetadataFieldLite field, [NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options);

    /// <summary>
    /// Reached only through StaticFieldReference.SetValue, which passes the frame the reference was
    /// made in.
    /// </summary>
    protected abstract void WriteStaticField([NotNull] IMetadataFieldLite field, [NotNull] TValue newValue, [NotNull] IStackFrame originatingFrame, [NotNull] IValueFetchOptions options);

    /// <summary>
    /// A new reference on each call; nothing runs in the debuggee until its value is read.
    /// </summary>
    public IValueReference GetTypeObject(IStackFrame frame) =>
      new TypeObjectReference(this, frame);

    /// <summary>
    /// Only static fields that pass the filter are listed, each as a reference read on demand.
    /// </summary>
    public IEnumerable<IValueReference> GetStaticFields(IStackFrame frame, Func<IMetadataFieldLite, bool> filter) =>
      MetadataType.GetFields().Where(field => field.IsStatic && filter(field)).Select(field => new StaticFieldReference(this, field, frame));

    /// <summary>
    /// Properties without a getter are left out, because their value could not be read.
    /// </summary>
    public IEnumerable<IValueReference> GetStaticProperties(IStackFrame frame, Func<IMetadataPropertyLite, bool> filter) =>
      MetadataType.GetProperties().Where(property => property.IsStatic && property.Getter != null && filter(property))
        .Select(property => new StaticPropertyReference(this, property, frame));

    /// <summary>
    /// Reads the type-object reference at once, which runs GetType in the debuggee.
    /// </summary>
    public IValue GetTypeObjectValue(IStackFrame frame) => ((IValueReference<TValue>)GetTypeObject(frame)).ToValue(ValueServices);

    public IEnumerable<IValue> GetStaticFieldValues(IStackFrame frame, Func<IMetadataFieldLite, bool> filter) =>
      GetStaticFields(frame, filter).Cast<IValueReference<TValue>>().ToValues(ValueServices);

    public IEnumerable<IValue> GetStaticPropertyValues(IStackFrame frame, Func<IMetadataPropertyLite, bool> filter) =>
      GetStaticProperties(frame, filter).Cast<IValueReference<TValue>>().ToValues(ValueServices);

    /// <summary>
    /// Calls with no method type arguments and no instance.
    /// </summary>
    public TValue CallStaticMethod(IStackFrame frame, IValueFetchOptions options, Func<IMetadataMethodLite, bool> filter, params TValue[] arguments) =>
      CallStaticMethod(frame, options, filter, Array.Empty<IMetadataTypeLite>(), arguments);

    /// <summary>
    /// The first static method that the filter accepts is called with no instance.
    /// </summary>
    public TValue CallStaticMethod(IStackFrame frame, IValueFetchOptions options, Func<IMetadataMethodLite, bool> filter,
      IMetadataTypeLite[] methodGenericArguments, params TValue[] arguments) =>
      Invocator.CallMethod(frame, options, MetadataType, FindStaticMethod(filter), methodGenericArguments, null, arguments);

    /// <summary>
    /// Calls the given method directly, with no filter lookup and no method type arguments; static
    /// property getters and setters come through here.
    /// </summary>
    public TValue CallStaticMethod(IStackFrame frame, IValueFetchOptions options, IMetadataMethodLite method, params TValue[] arguments) =>
      Invocator.CallMethod(frame, options, MetadataType, method, Array.Empty<IMetadataTypeLite>(), null, arguments);

    /// <summary>Makes the debuggee load the type (by making its type object), where calls are allowed.</summary>
    public void WarmUpType([NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options)
    {
      // Does nothing when target invokes are not allowed, since making the type object needs calls
      // into the debuggee.
      if (options.AllowTargetInvoke)
        GetTypeObjectValue(frame, options);
    }

    /// <summary>
    /// The type object, found by the type's assembly-qualified name (System.Type.GetType) in the frame's
    /// app domain; a constructed generic type is made from its definition's with its arguments' type
    /// objects (MakeGenericType).
    /// </summary>
    public virtual TValue GetTypeObjectValue(IStackFrame frame, IValueFetchOptions options)
    {
      var appDomainId = frame.GetAppDomainId();
      // System.Type of the frame's domain, whose static GetType and instance MakeGenericType are
      // called below.
      var typeType = ValueServices.KnownTypes.ForDomain(appDomainId).Type.ReifiedType;
      // The assembly-qualified form (full name, a comma and the assembly's full name) when the
      // assembly is known; otherwise the bare full name.
      var name = MetadataType.Assembly == null ? MetadataType.FullName : MetadataType.FullName + ", " + MetadataType.Assembly.FullName;
      // The filter picks the static GetType(string, bool) overload; passing true makes it throw in
      // the debuggee when the name is not found.
      var typeObject = typeType.CallStaticMethod(frame, options,
        method => method.Name == "GetType" && method.Parameters.Length == 2 && method.Parameters[0].Type.IsString(),
        ValueServices.ValueFactory.CreateString(frame, options, name), ValueServices.ValueFactory.CreatePrimitive(frame, options, true));
      if (!MetadataType.IsConstructedGenericType)
        return typeObject;

      // Each type argument's type object is built by this same method, so Dictionary<string,
      // List<int>> recurses into List<int> and ends with two System.Type objects.
      var arguments = MetadataType.GenericArguments
        .Select(argument => ((IReifiedType<TValue>)TypeUniverse.GetReifiedType(appDomainId, argument)).GetTypeObjectValue(frame, options)).ToArray();
      // An array whose element type is System.Type, holding the argument type objects in order.
      var argumentsArray = ValueServices.ValueFactory.CreateArray(frame, options, ValueServices.RoleFactory, typeType.MetadataType, arguments);
      var makeGenericType = typeType.MetadataType.GetMethods().First(method => method.Name == "MakeGenericType" && !method.IsStatic);
      // MakeGenericType is called on the type object found by name, with the array as its one
      // argument.
      return Invocator.CallMethod(frame, options, typeType.MetadataType, makeGenericType, Array.Empty<IMetadataTypeLite>(), typeObject, argumentsArray);
    }

    /// <summary>
    /// The first static method, in metadata order, that the filter accepts; when none fits, a value
    /// error names the type.
    /// </summary>
    [NotNull]
    private IMetadataMethodLite FindStaticMethod([NotNull] Func<IMetadataMethodLite, bool> filter) =>
      MetadataType.GetMethods().FirstOrDefault(method => method.IsStatic && filter(method))
      ?? throw ValueErrors.ValueError($"No static method of {MetadataType.FullName} fits");

    public override string ToString() => MetadataType.FullName;

    /// <summary>A static field of the type, read and written in the frame's thread.</summary>
    private sealed class StaticFieldReference : IFieldValueReference<TValue>, IMetadataEntityValueReference
    {
      private readonly ReifiedTypeBase<TValue> myOwner;

      public StaticFieldReference(ReifiedTypeBase<TValue> owner, IMetadataFieldLite field, IStackFrame frame)
      {
        myOwner = owner;
        Field = field;
        OriginatingFrame = frame;
      }

      public IMetadataFieldLite Field { get; }
      public IMetadataEntityLite Entity => Field;
      public IDebuggerHierarchyObject Parent => myOwner;
      public IMetadataTypeLite DeclaredType => Field.Type;
      public string DefaultName => Field.Name;
      public ValueOriginKind OriginKind => ValueOriginKind.Other;
      public ValueFlags DefaultFlags => ValueFlags.None;
      public IStackFrame OriginatingFrame { get; }
      /// <summary>
      /// Literal fields, which are constants, cannot be written.
      /// </summary>
      public bool IsWriteable => !Field.IsLiteral;
      public IValueRole GetPrimaryRole(IValueFetchOptions options) => myOwner.ValueServices.RoleFactory.GetPrimaryRole(this, options);
      /// <summary>
      /// Goes through ReadStaticField, so the no-invoke read is tried first on every read.
      /// </summary>
      public TValue GetValue(IValueFetchOptions options) => myOwner.ReadStaticField(Field, OriginatingFrame, options);
      public void SetValue(TValue value, IValueFetchOptions options) => myOwner.WriteStaticField(Field, value, OriginatingFrame, options);
    }

    /// <summary>A static property of the type: its getter's result, called when read; written through its setter.</summary>
    private sealed class StaticPropertyReference : IPropertyValueReference<TValue>, IMetadataEntityValueReference
    {
      private readonly ReifiedTypeBase<TValue> myOwner;

      public StaticPropertyReference(ReifiedTypeBase<TValue> owner, IMetadataPropertyLite property, IStackFrame frame)
      {
        myOwner = owner;
        Property = property;
        OriginatingFrame = frame;
      }

      public IMetadataPropertyLite Property { get; }
      public IMetadataEntityLite Entity => Property;
      public IDebuggerHierarchyObject Parent => myOwner;
      public IMetadataTypeLite DeclaredType => Property.Type;
      public string DefaultName => Property.Name;
      public ValueOriginKind OriginKind => ValueOriginKind.Other;
      public ValueFlags DefaultFlags => ValueFlags.None;
      public IStackFrame OriginatingFrame { get; }
      /// <summary>
      /// Writeable only when a setter exists; otherwise SetValue throws a read-only error.
      /// </summary>
      public bool IsWriteable => Property.Setter != null;
      public IValueRole GetPrimaryRole(IValueFetchOptions options) => myOwner.ValueServices.RoleFactory.GetPrimaryRole(this, options);
      /// <summary>
      /// Calls the getter with no arguments each time the value is read.
      /// </summary>
      public TValue GetValue(IValueFetchOptions options) => myOwner.CallStaticMethod(OriginatingFrame, options, Property.Getter);

      public void SetValue(TValue value, IValueFetchOptions options) =>
        myOwner.CallStaticMethod(OriginatingFrame, options, Property.Setter ?? throw ValueErrors.ReadOnlyReference("The property has no setter"), value);
    }

    /// <summary>The type object of the type (System.Type in the debuggee), made when read.</summary>
    private sealed class TypeObjectReference : IValueReference<TValue>
    {
      private readonly ReifiedTypeBase<TValue> myOwner;

      public TypeObjectReference(ReifiedTypeBase<TValue> owner, IStackFrame frame)
      {
        myOwner = owner;
        OriginatingFrame = frame;
      }

      public IDebuggerHierarchyObject Parent => myOwner;
      public IMetadataTypeLite DeclaredType => null;
      public string DefaultName => myOwner.MetadataType.FullName;
      public ValueOriginKind OriginKind => ValueOriginKind.Other;
      public ValueFlags DefaultFlags => ValueFlags.None;
      public IStackFrame OriginatingFrame { get; }
      public bool IsWriteable => false;
      public IValueRole GetPrimaryRole(IValueFetchOptions options) => myOwner.ValueServices.RoleFactory.GetPrimaryRole(this, options);
      /// <summary>
      /// Each read runs GetType, and MakeGenericType for a constructed generic type, in the
      /// debuggee again; the result is not kept.
      /// </summary>
      public TValue GetValue(IValueFetchOptions options) => myOwner.GetTypeObjectValue(OriginatingFrame, options);
      /// <summary>
      /// Always throws, because the type object cannot be replaced.
      /// </summary>
      public void SetValue(TValue value, IValueFetchOptions options) => throw ValueErrors.ReadOnlyReference("The type object is read-only");
    }
  }
}
