/*
 * Presents an already resolved object role as a cacheable value reference. Reads, writes and the
 * frame go through the role's own value reference, while name, writability, origin kind and flags
 * are fixed at construction.
 */
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Backend.Values.ValueReferences;

public class ConcreteObjectRoleReference<TValue> : ICachedValueReference<TValue> where TValue : class
{
  private readonly IObjectValueRole<TValue> myConcreteRole;

  public ConcreteObjectRoleReference(IObjectValueRole<TValue> concreteRole, string name, bool isWritable, ValueOriginKind kind, ValueFlags flags)
  {
    myConcreteRole = concreteRole;
    DefaultFlags = flags;
    IsWriteable = isWritable;
    OriginKind = kind;
    DefaultName = name;
  }

  public IMetadataTypeLite DeclaredType => myConcreteRole.Type;
  public string DefaultName { get; }

  /// <summary>
  /// Returns the stored role directly without asking a role factory, so the options never change
  /// which role is used.
  /// </summary>
  public IValueRole GetPrimaryRole(IValueFetchOptions options) => myConcreteRole;

  public TValue GetValue(IValueFetchOptions options) => myConcreteRole.ValueReference.GetValue(options);

  public bool IsWriteable { get; }
  public void SetValue(TValue value, IValueFetchOptions options) => myConcreteRole.ValueReference.SetValue(value, options);

  public ValueOriginKind OriginKind { get; }
  public ValueFlags DefaultFlags { get; }
  public IStackFrame OriginatingFrame => myConcreteRole.ValueReference.OriginatingFrame;

  public TValue GetValueNoCache(IValueFetchOptions options)
  {
    // Bypasses a cache only when the inner reference has one; otherwise plain GetValue is the only
    // read available.
    if (myConcreteRole.ValueReference is ICachedValueReference<TValue> withCachedValue)
      return withCachedValue.GetValueNoCache(options);

    return GetValue(options);
  }

  public void ResetCache()
  {
    // Does nothing when the inner reference is not cacheable, since this class keeps no cache of
    // its own.
    if (myConcreteRole.ValueReference is ICachedValueReference<TValue> withCachedValue)
      withCachedValue.ResetCache();
  }

  public IDebuggerHierarchyObject Parent => myConcreteRole.ValueReference.Parent;
}
