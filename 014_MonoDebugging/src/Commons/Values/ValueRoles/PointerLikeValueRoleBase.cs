using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using TypeSystem;

namespace Mono.Debugging.Commons.Values.ValueRoles
{
  /// <summary>
  /// The role of a runtime's pointer or by-ref: a runtime supplies reading and writing the value it
  /// points to and its address; the pointed-to value is offered as a reference of its own.
  /// </summary>
  public abstract class PointerLikeValueRoleBase<TValue> : IPointerLikeValueRole<TValue>
  {
    protected PointerLikeValueRoleBase([NotNull] IValueRoleFactory<TValue> roleFactory, [NotNull] IValueReference<TValue> valueReference,
      [NotNull] IReifiedType reifiedType, [NotNull] IValueFetchOptions creationOptions)
    {
      RoleFactory = roleFactory;
      ValueReference = valueReference;
      ReifiedType = reifiedType;
      CreationOptions = creationOptions;
    }

    [NotNull] protected IValueRoleFactory<TValue> RoleFactory { get; }
    public IValueReference<TValue> ValueReference { get; }
    IValueReference IValueRole.ValueReference => ValueReference;
    public IReifiedType ReifiedType { get; }

    /// <summary>The options the role was made with; the pointer is read with them.</summary>
    [NotNull] public IValueFetchOptions CreationOptions { get; }

    public abstract bool IsManagedPointer { get; }

    public abstract ulong Address { get; }

    /// <summary>The value the pointer points to.</summary>
    public abstract TValue UnderlyingValue { get; set; }

    /// <summary>Whether the value the pointer points to can be written.</summary>
    public abstract bool CanWrite { get; }

    public IValueReference<TValue> UnderlyingValueReference => new PointedValueReference(this);

    /// <summary>The place the pointer points to, read and written through the role.</summary>
    private sealed class PointedValueReference : IValueReference<TValue>
    {
      private readonly PointerLikeValueRoleBase<TValue> myRole;

      public PointedValueReference(PointerLikeValueRoleBase<TValue> role) => myRole = role;

      public IDebuggerHierarchyObject Parent => myRole.ValueReference;
      public IMetadataTypeLite DeclaredType => null;
      public string DefaultName => "*" + myRole.ValueReference.DefaultName;
      public ValueOriginKind OriginKind => myRole.ValueReference.OriginKind;
      public ValueFlags DefaultFlags => myRole.ValueReference.DefaultFlags;
      public IStackFrame OriginatingFrame => myRole.ValueReference.OriginatingFrame;
      public bool IsWriteable => myRole.CanWrite;
      public IValueRole GetPrimaryRole(IValueFetchOptions options) => myRole.RoleFactory.GetPrimaryRole(this, options);
      public TValue GetValue(IValueFetchOptions options) => myRole.UnderlyingValue;
      public void SetValue(TValue value, IValueFetchOptions options) => myRole.UnderlyingValue = value;
    }
  }
}
