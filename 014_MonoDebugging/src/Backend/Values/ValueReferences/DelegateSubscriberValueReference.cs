/*
 * Shows a delegate's value under a separate name as a read-only child of the delegate reference,
 * with its own frame and role factory. The value and declared type come straight from the delegate
 * reference on each call.
 */
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;
using JetBrains.Annotations;

namespace Mono.Debugging.Backend.Values.ValueReferences;

public class DelegateSubscriberValueReference<TValue> : IValueReference<TValue> where TValue : class
{
  [NotNull]
  private readonly IValueReference<TValue> myDelegateValueReference;

  [NotNull]
  private readonly IValueRoleFactory<TValue> myRoleFactory;

  public DelegateSubscriberValueReference(
    [NotNull] string defaultName,
    [NotNull] IValueReference<TValue> delegateValueReference,
    [NotNull] IValueRoleFactory<TValue> roleFactory,
    [NotNull] IStackFrame stackFrame)
  {
    myDelegateValueReference = delegateValueReference;
    myRoleFactory = roleFactory;
    OriginatingFrame = stackFrame;
    DefaultName = defaultName;
    // The parent is the delegate reference itself, so the subscriber nests under it in the
    // debugger hierarchy.
    Parent = delegateValueReference;
  }

  public IDebuggerHierarchyObject Parent { get; }
  public IMetadataTypeLite DeclaredType => myDelegateValueReference.DeclaredType;
  public string DefaultName { get; }

  /// <summary>
  /// The role is requested from the factory for this wrapper, not forwarded from the delegate
  /// reference.
  /// </summary>
  public IValueRole GetPrimaryRole(IValueFetchOptions options) => myRoleFactory.GetPrimaryRole(this, options);

  public TValue GetValue(IValueFetchOptions options) => myDelegateValueReference.GetValue(options);

  public bool IsWriteable => false;
  public void SetValue(TValue value, IValueFetchOptions options) => throw new NotSupportedException();

  public ValueOriginKind OriginKind => ValueOriginKind.Other;
  public ValueFlags DefaultFlags => ValueFlags.None;
  public IStackFrame OriginatingFrame { get; }
}
