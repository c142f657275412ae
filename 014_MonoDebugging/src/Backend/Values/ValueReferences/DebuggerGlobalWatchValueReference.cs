/*
 * Exposes a property carrying a global-watch attribute as a read-only, cached debugger value. The
 * property metadata is built lazily from its assembly and token. A read invokes the property
 * getter in the captured frame through the invocator, and ResetCache clears the fetched cache. The
 * display name comes from the attribute's Name argument when that is a string, otherwise from the
 * declaring type and property name.
 */
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.Utils;
using Mono.Debugging.Backend.Values.FrameServices;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.Services;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;
using JetBrains.Metadata.Utils.CodeTextWriter;
using JetBrains.Util;
using Mono.Debugging.MetadataLite.JetMetadataLite;

namespace Mono.Debugging.Backend.Values.ValueReferences;

public class DebuggerGlobalWatchValueReference<TValue> : ICachedValueReference<TValue> where TValue : class
{
  private readonly DebuggerGlobalWatchProperty myGlobalWatchProperty;
  private readonly Lazy<IMetadataProperty> myMetadataProperty;
  private readonly Lazy<string> myName;
  private readonly IValueRoleFactory<TValue> myValueRoleFactory;
  private readonly IMetadataLiteInvocator<TValue> myInvocator;
  private readonly FetchedCachedValue<TValue> myValue;
  private readonly IStackFrame myFrame;

  public DebuggerGlobalWatchValueReference(DebuggerGlobalWatchProperty property, IValueRoleFactory<TValue> valueRoleFactory, IStackFrame frame, IMetadataLiteInvocator<TValue> invocator)
  {
    myGlobalWatchProperty = property;
    // Lazy, so metadata is only read when a name or value is first needed; GetName and
    // GetValueNoCache share this one instance.
    myMetadataProperty = new Lazy<IMetadataProperty>(() => new MetadataProperty(property.PropertyToken, property.MetadataAssembly));
    myName = new(GetName);
    myValueRoleFactory = valueRoleFactory;
    myFrame = frame;
    myInvocator = invocator;
    // The cache is built over this reference with the role factory's IsValid passed in, and
    // GetValue reads only through it.
    myValue = this.CreateCachedValue(valueRoleFactory.IsValid);
  }

  public IDebuggerHierarchyObject Parent => null;
  public IMetadataTypeLite DeclaredType => null;
  public string DefaultName => myName.Value;

  public IValueRole GetPrimaryRole(IValueFetchOptions options) => myValueRoleFactory.GetPrimaryRole(this, options);

  public TValue GetValue(IValueFetchOptions options) => myValue.Get(options);

  public IStackFrame OriginatingFrame => myFrame;

  public bool IsWriteable => false;

  public void SetValue(TValue value, IValueFetchOptions options) => throw new NotSupportedException();

  public ValueOriginKind OriginKind => ValueOriginKind.Other;

  public ValueFlags DefaultFlags => ValueFlags.None;

  public TValue GetValueNoCache(IValueFetchOptions options)
  {
    var prop = myMetadataProperty.Value;
    var clrType = prop.DeclaringType.ToClassType();

    // The getter is called with no type arguments, a default instance value and an empty argument
    // list, in the frame captured at construction.
    return myInvocator.CallMethod(
              myFrame,
              options,
              clrType.ToLite(),
              prop.Getter.ToLite(clrType),
              Array.Empty<IMetadataTypeLite>(),
              default,
              Array.Empty<TValue>());
  }

  public void ResetCache() => myValue.Reset();

  private string GetName()
  {
    var customAttribute = new MetadataCustomAttribute(myGlobalWatchProperty.CustomAttributeToken, myGlobalWatchProperty.MetadataAssembly);
    var prop = myMetadataProperty.Value;
    // Uses the named argument Name only if its value is a string; a missing argument or a
    // non-string value falls through to the fallback.
    if (customAttribute.NamedArguments.FirstOrDefault(arg => arg.MemberName == "Name") is { Value: { Value: string value } })
      return value;

    // The fallback name is the declaring type rendered as C#, a dot, then the property name.
    return prop.DeclaringType.ToClassType().RenderToCSharp(true) + "." + prop.Name;
  }
}

/// <summary>
/// Identifies the watched property by its assembly plus metadata tokens for the property and its
/// attribute; nothing is resolved until used.
/// </summary>
public record DebuggerGlobalWatchProperty(IMetadataAssembly MetadataAssembly, MetadataToken PropertyToken, MetadataToken CustomAttributeToken);
