/*
 * Stands for the result of a void call as a role and a reference that point at each other, carry
 * the given type and hold no data. The reference reports itself read-only with no children, and
 * has no name, parent or frame, so it appears as a leaf that cannot be edited.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using TypeSystem;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
  /// <summary>The result of a call of a void method: it has the type System.Void and no value.</summary>
  public sealed class VoidValueRole<TValue> : IValueRole<TValue>
  {
    public VoidValueRole([NotNull] IReifiedType<TValue> voidType)
    {
      ReifiedType = voidType;
      // The reference keeps the role and reads the type through it on every DeclaredType call.
      ValueReference = new VoidValueReference(this);
    }

    public IReifiedType ReifiedType { get; }
    public IValueReference<TValue> ValueReference { get; }
    IValueReference IValueRole.ValueReference => ValueReference;

    private sealed class VoidValueReference : IValueReference<TValue>
    {
      private readonly VoidValueRole<TValue> myRole;

      public VoidValueReference(VoidValueRole<TValue> role) => myRole = role;

      public IDebuggerHierarchyObject Parent => null;
      public IMetadataTypeLite DeclaredType => myRole.ReifiedType.MetadataType;
      public string DefaultName => string.Empty;
      public ValueOriginKind OriginKind => ValueOriginKind.Other;
      public ValueFlags DefaultFlags => ValueFlags.IsReadOnly | ValueFlags.NoChildren;
      public IStackFrame OriginatingFrame => null;
      public bool IsWriteable => false;
      public IValueRole GetPrimaryRole(IValueFetchOptions options) => myRole;
      /// <summary>
      /// Returns default, which is null when TValue is a reference type.
      /// </summary>
      public TValue GetValue(IValueFetchOptions options) => default;
      /// <summary>
      /// Every write throws a read-only reference error, in line with IsWriteable being false.
      /// </summary>
      public void SetValue(TValue value, IValueFetchOptions options) => throw ValueErrors.ReadOnlyReference("A void result cannot be written");
    }
  }
}
