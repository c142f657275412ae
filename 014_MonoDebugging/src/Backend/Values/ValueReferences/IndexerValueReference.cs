/*
 * Represents one indexer access, such as obj[i, j], on a parent object with fixed index values.
 * Reads call the indexer's getter on the parent's object role with the indices, and the result is
 * cached. Writes call the setter with the indices followed by the new value, then clear the cache
 * so the next read fetches again.
 */
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.Client.CallStacks;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Utils;
using JetBrains.Util;

namespace Mono.Debugging.Backend.Values.ValueReferences;

public class IndexerValueReference<TValue> : ICachedValueReference<TValue> where TValue : class
{
  private readonly IValueReference<TValue> myParent;
  private readonly IMetadataPropertyLite myIndexer;
  private readonly IValueRoleFactory<TValue> myRoleFactory;
  private readonly TValue[] myIndices;

  private readonly FetchedCachedValue<TValue> myValue;

  [CanBeNull]
  private readonly IMetadataMethodLite mySetter;

  [CanBeNull]
  private readonly IMetadataMethodLite myGetter;
  public IMetadataTypeLite DeclaredType => myIndexer.Type;
  public string DefaultName => myIndexer.Name;

  /// <summary>
  /// Writability depends only on whether a setter exists; an indexer with no getter still fails,
  /// but only at read time.
  /// </summary>
  public bool IsWriteable => mySetter != null;

  public ValueFlags DefaultFlags => ValueFlags.None;
  public ValueOriginKind OriginKind => ValueOriginKind.Property;
  public IStackFrame OriginatingFrame => myParent.OriginatingFrame;

  public IndexerValueReference(IValueReference<TValue> parent, IMetadataPropertyLite indexer, IValueRoleFactory<TValue> roleFactory, TValue[] indices)
  {
    myParent = parent;

    myIndexer = indexer;
    myGetter = myIndexer.Getter;
    mySetter = myIndexer.Setter;

    myRoleFactory = roleFactory;
    myIndices = indices;
    myValue = this.CreateCachedValue(roleFactory.IsValid);
  }

  public IValueRole GetPrimaryRole(IValueFetchOptions options) => myRoleFactory.GetPrimaryRole(this, options);

  public TValue GetValue(IValueFetchOptions options) => myValue.Get(options);

  public void SetValue(TValue value, IValueFetchOptions options)
  {
    var setter = mySetter ?? throw ValueErrors.ValueError("The indexer has no setter");
    // Arguments go indices first, then the value; for example, indices [1, 2] and value v give [1,
    // 2, v], matching the parameter order of an indexer setter.
    var setterArguments = myIndices.Concat(value).ToArray();
    myParent.GetExactPrimaryRole<TValue, IMutableToObjectValueRole<TValue>>(options)
         .ToObject()
         .CallInstanceMethod(options, setter, setterArguments);
    // Cleared after the setter call so GetValue does not return the stale cached value.
    ResetCache();
  }

  public TValue GetValueNoCache(IValueFetchOptions options)
  {
    var getter = myGetter ?? throw ValueErrors.ValueError("The indexer has no getter");
    return myParent.GetExactPrimaryRole<TValue, IMutableToObjectValueRole<TValue>>(options)
      .ToObject()
      .CallInstanceMethod(options, getter, myIndices.ToArray());
  }

  public void ResetCache() => myValue.Reset();

  public IDebuggerHierarchyObject Parent => myParent;
}
