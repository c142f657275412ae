using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueReferences
{
  /// <summary>A place a value is read from (a local, a field, an element...), named and typed.</summary>
  public interface IValueReference : IDebuggerHierarchyObject
  {
    /// <summary>The type the place is declared with; null when unknown.</summary>
    [CanBeNull] IMetadataTypeLite DeclaredType { get; }

    [NotNull] string DefaultName { get; }

    ValueOriginKind OriginKind { get; }

    ValueFlags DefaultFlags { get; }

    [NotNull] IStackFrame OriginatingFrame { get; }

    bool IsWriteable { get; }

    /// <summary>The role that fits the value read from the place (object, primitive, string, array...).</summary>
    [NotNull] IValueRole GetPrimaryRole([NotNull] IValueFetchOptions options);
  }

  public interface IValueReference<TValue> : IValueReference
  {
    TValue GetValue([NotNull] IValueFetchOptions options);

    void SetValue(TValue value, [NotNull] IValueFetchOptions options);
  }
}
