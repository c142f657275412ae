/*
 * Stands for the this argument of a frame whose actual value cannot be read. It still offers a
 * value role built from the declared type, reified in the app domain given at construction.
 * Reading the value always fails, and writing is always rejected as read-only.
 */
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Utils;
using JetBrains.Util;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.MetadataLite.Services;
using Mono.Debugging.Resources;
using Mono.Debugging.TypeSystem;
using Mono.Debugging.Win32.Frames;

namespace Mono.Debugging.Win32.Snapshot
{
  public class UnreachableThisValueReference : IValueReference<ICorValue>
  {
    private readonly ulong myAppDomainId;
    private readonly ITypeUniverse myTypeUniverse;

    public UnreachableThisValueReference(IStackFrame<ICorFrame> originatingFrame,
      [CanBeNull] IMetadataTypeLite declaredType, ulong appDomainId, ITypeUniverse typeUniverse)
    {
      myAppDomainId = appDomainId;
      myTypeUniverse = typeUniverse;
      OriginatingFrame = originatingFrame;
      DeclaredType = declaredType;
    }

    public IDebuggerHierarchyObject Parent => OriginatingFrame;

    public IMetadataTypeLite DeclaredType { get; }

    public string DefaultName => ValueReferenceNamingUtil.GetThisName();
    public ValueOriginKind OriginKind => ValueOriginKind.ThisArgument;
    public ValueFlags DefaultFlags => ValueFlags.IsReadOnly;

    /// <summary>
    /// Without a declared type there is nothing to build a role from, so it throws the same
    /// not-available error as GetValue. Otherwise it returns an UnreachableFrameObjectValueRole
    /// over the reified declared type.
    /// </summary>
    public IValueRole GetPrimaryRole(IValueFetchOptions options)
    {
      if (DeclaredType == null)
        throw ValueErrors.ValueError(Strings.SnapshotVariable_NotAvailableMessage);
      return new UnreachableFrameObjectValueRole(this, options, myTypeUniverse.GetReifiedType(myAppDomainId, DeclaredType));
    }

    public ICorValue GetValue(IValueFetchOptions options)
    {
      throw ValueErrors.ValueError(Strings.SnapshotVariable_NotAvailableMessage);
    }

    public bool IsWriteable => false;

    /// <summary>
    /// Always throws, consistent with IsWriteable being false and DefaultFlags marking the
    /// reference read-only.
    /// </summary>
    public void SetValue(ICorValue value, IValueFetchOptions options)
    {
      throw ValueErrors.ReadOnlyReference("The value is read-only");
    }

    public IStackFrame OriginatingFrame { get; }
  }
}
