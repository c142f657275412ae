/*
 * Represents the object a debugger type proxy produces for another value. Each read runs the proxy
 * type's constructor in the proxied value's frame, passing the proxied value as the sole argument.
 * The reference is read-only, is named after the proxy type's full name, and reports the proxied
 * reference as its parent.
 */
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.Services;
using JetBrains.Annotations;
using JetBrains.Util;

namespace Mono.Debugging.Backend.Values.ValueReferences;

public class DebuggerTypeProxyValueReference<TValue> : IValueReference<TValue> where TValue : class
{
  private readonly IMetadataMethodLite myCtor;
  private readonly IValueReference<TValue> myValueReferenceToProxy;
  private readonly IValueServicesFacade<TValue> myValueServices;
  private readonly IMetadataLiteInvocator<TValue> myInvocator;

  public IMetadataTypeLite ProxyType { get; }

  public DebuggerTypeProxyValueReference([NotNull] IMetadataTypeLite proxyType, [NotNull] IMetadataMethodLite ctor, [NotNull] IValueReference<TValue> valueReferenceToProxy, [NotNull] IValueServicesFacade<TValue> valueServices, [NotNull] IMetadataLiteInvocator<TValue> invocator)
  {
    ProxyType = proxyType;
    myCtor = ctor;
    myValueReferenceToProxy = valueReferenceToProxy;
    myValueServices = valueServices;
    myInvocator = invocator;
  }

  public IDebuggerHierarchyObject Parent => myValueReferenceToProxy;
  /// <summary>
  /// The declared type is the proxy type, not the proxied value's type; the explicit implementation
  /// keeps it off the class's public surface.
  /// </summary>
  IMetadataTypeLite IValueReference.DeclaredType => ProxyType;

  public string DefaultName => ProxyType.FullName;

  public IValueRole GetPrimaryRole(IValueFetchOptions options) => myValueServices.RoleFactory.GetPrimaryRole(this, options);

  public TValue GetValue(IValueFetchOptions options)
  {
    // Nothing is cached: every call fetches the proxied value again and constructs a fresh proxy
    // instance.
    return myInvocator.CallMethod(OriginatingFrame, options, ProxyType, myCtor, EmptyArray<IMetadataTypeLite>.Instance, default, new TValue?[] { myValueReferenceToProxy.GetValue(options) })!;
  }

  public bool IsWriteable => false;
  public void SetValue(TValue? value, IValueFetchOptions options) => throw ValueErrors.ReadOnlyReference("The value is read-only");

  public ValueOriginKind OriginKind => ValueOriginKind.Other;
  public ValueFlags DefaultFlags => ValueFlags.None;
  public IStackFrame OriginatingFrame => myValueReferenceToProxy.OriginatingFrame;
}
