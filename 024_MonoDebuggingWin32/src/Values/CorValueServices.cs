/*
 * Decides what a debuggee value is and how it is shown. GetPrimaryRole reads the referenced value
 * and picks a role: null references first, then strings, primitives, delegates, and other objects
 * or structs. Anything else gets a plain role that exposes only its reference and type. Runtime
 * types become reified types through the shared type universe, and children are rendered by all
 * injected children renderers. The class also serves as its own role factory and renderer set.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.Render;
using Mono.Debugging.Backend.Values.Render.ChildrenRenderers;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Win32.TypeSystem;
using Mono.Debugging.Win32.Values.ValueRoles;
using TypeSystem;
using TypeSystem.KnownTypes;

namespace Mono.Debugging.Win32.Values
{
  /// <summary>
  /// The services over the debuggee's values for the CLR debugging API: their roles (null, string,
  /// primitive, delegate, object or struct; any other value plainly as a value of its type), the
  /// session's value factory, metadata provider and invocator, and the values' children as the
  /// session's renderers give them.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorValueServices : IValueServicesFacade<ICorValue>, IValueRoleFactory<ICorValue>, IValueRenderers<ICorValue>
  {
    /// <summary>
    /// Turns runtime types into the reified types every role carries.
    /// </summary>
    private readonly CorTypeUniverse myTypeUniverse;

    public CorValueServices([NotNull] CorTypeUniverse typeUniverse) => myTypeUniverse = typeUniverse;

    [Injected] public IValueFactory<ICorValue> Factory { get; protected internal set; }
    [Injected] public IValueMetadataProvider<ICorValue> MetadataProvider { get; protected internal set; }
    [Injected] public IMetadataLiteInvocator<ICorValue> Invocator { get; protected internal set; }
    [Injected] public IEnumerable<IChildrenRenderer<ICorValue>> ChildrenRenderers { get; protected internal set; }

    public IValueRoleFactory<ICorValue> RoleFactory => this;
    public IValueFactory<ICorValue> ValueFactory => Factory;
    public IValueMetadataProvider<ICorValue> ValueMetadataProvider => MetadataProvider;
    public IValueRenderers<ICorValue> ValueRenderers => this;
    public ITypeUniverse TypeUniverse => myTypeUniverse;
    public IKnownTypes<ICorValue> KnownTypes => myTypeUniverse.KnownTypes;

    public IValueRole GetPrimaryRole(IValueReference<ICorValue> reference, IValueFetchOptions options)
    {
      var value = reference.GetValue(options).Value;
      // A null reference is typed by its exact runtime type when the debugger can give one, else
      // by the reference's declared type, else by System.Object in the frame's app domain.
      if (value is ICorDebugReferenceValue nullReference && nullReference.IsNull())
        return new NullRole(reference, value is ICorDebugValue2 typed && typed.GetExactType(out var declared) >= 0 && declared != null
          ? myTypeUniverse.GetReifiedType(declared)
          : myTypeUniverse.GetReifiedType(reference.OriginatingFrame.GetAppDomainId(),
            reference.DeclaredType ?? myTypeUniverse.GetTypeByFullName(reference.OriginatingFrame, "System.Object")));
      // A non-null value is typed by its exact runtime type, while the role checks below look at
      // the unwrapped value.
      var type = myTypeUniverse.GetReifiedType(value.GetExactType());
      var real = value.Unwrap();
      // The string and primitive checks come before the class and value type check, so those
      // values get their own roles.
      if (real is ICorDebugStringValue)
        return new StringRole(reference, type);
      if (real is ICorDebugGenericValue && real.Type().IsAtomicConvertibleValue())
        return new PrimitiveRole(reference, type);
      // Any element type other than class or value type falls through to the plain role.
      var elementType = type.CorType.Type();
      if (elementType is CorElementType.ELEMENT_TYPE_CLASS or CorElementType.ELEMENT_TYPE_VALUETYPE)
        return type.MetadataType.IsInstanceOfType("System.Delegate")
          ? new CorDelegateObjectValueRole(reference, type, options, Invocator, this)
          : new CorObjectValueRole(reference, type, options, Invocator, this);
      return new ValueRole(reference, type);
    }

    /// <summary>
    /// Throws InvalidCastException when the type is not a CorReifiedType.
    /// </summary>
    public IObjectValueRole<ICorValue> CreateObjectRole(IValueReference<ICorValue> reference, IReifiedType<ICorValue> type, IValueFetchOptions creationOptions,
      bool boxing) =>
      new CorObjectValueRole(reference, (CorReifiedType)type, creationOptions, Invocator, this);

    /// <summary>A value the debuggee has not yet invalidated: one of no object, or whose object can still be read.</summary>
    public bool IsValid(ICorValue value) => value.Value is not ICorDebugReferenceValue reference || reference.IsNull(out _) >= 0;

    /// <summary>
    /// The exception propagates to the caller instead of becoming a stub entity.
    /// </summary>
    public IValueEntity GetValueStubForException(Exception exception, string name, IStackFrame frame) => throw exception;

    public IEnumerable<IValueEntity> GetChildren(IValueRole role, IMetadataTypeLite instanceType, IPresentationOptions options, CancellationToken token) =>
      ChildrenRenderersUtil.RenderChildren(ChildrenRenderers, role, instanceType, options, token);

    /// <summary>
    /// Exposes only the reference and its type, and is the base of the null, string and primitive
    /// roles.
    /// </summary>
    private class ValueRole : IValueRole<ICorValue>
    {
      public ValueRole(IValueReference<ICorValue> reference, IReifiedType type)
      {
        ValueReference = reference;
        ReifiedType = type;
      }

      public IValueReference<ICorValue> ValueReference { get; }
      IValueReference IValueRole.ValueReference => ValueReference;
      public IReifiedType ReifiedType { get; }
      /// <summary>
      /// Read anew on each use, with default evaluation options, and unwrapped, so string and
      /// primitive roles return the current content.
      /// </summary>
      protected ICorDebugValue Value => ValueReference.GetValue(new Client.DebuggerOptions.EvaluationOptions()).Value.Unwrap();
    }

    private sealed class NullRole : ValueRole, INullValueRole
    {
      public NullRole(IValueReference<ICorValue> reference, IReifiedType type) : base(reference, type) { }
    }

    private sealed class StringRole : ValueRole, IStringValueRole<ICorValue>
    {
      public StringRole(IValueReference<ICorValue> reference, IReifiedType type) : base(reference, type) { }

      /// <summary>
      /// Throws a value error when the debugger cannot read the string.
      /// </summary>
      public string GetString() => ((ICorDebugStringValue)Value).GetString(out var s) >= 0 ? s : throw ValueErrors.ValueError("The string cannot be read");
    }

    private sealed class PrimitiveRole : ValueRole, IPrimitiveValueRole<ICorValue>
    {
      public PrimitiveRole(IValueReference<ICorValue> reference, IReifiedType type) : base(reference, type) { }

      public object GetPrimitive() => ((ICorDebugGenericValue)Value).GetValue();
    }
  }
}
