/*
 * Adapts the untyped children-renderer contract to one role type. The public IsApplicable and
 * GetChildren accept any IValueRole and forward to the abstract typed versions that a subclass
 * writes. ValueServices and Logger are filled in by injection.
 */
using System.Collections.Generic;
using System.Threading;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.Render.ChildrenRenderers
{
  /// <summary>A children renderer for values of one kind of role; it is exclusive unless it says otherwise.</summary>
  public abstract class ChildrenRendererBase<TValue, TRole> : IChildrenRenderer<TValue> where TValue : class where TRole : class, IValueRole
  {
    [Injected] public IValueServicesFacade<TValue> ValueServices { get; protected internal set; }

    [Injected] public ILogger Logger { get; protected internal set; }

    public abstract int Priority { get; }

    public virtual bool IsExclusive => true;

    /// <summary>
    /// For a role of another type the pattern match fails, and the result is false without calling
    /// the typed check.
    /// </summary>
    public bool IsApplicable(IValueRole role, IMetadataTypeLite type, IPresentationOptions options, IUserDataHolder dataHolder) =>
      role is TRole typedRole && IsApplicable(typedRole, type, options, dataHolder);

    /// <summary>
    /// The cast throws InvalidCastException for a role that is not a TRole, so call GetChildren
    /// only after IsApplicable returned true for that role.
    /// </summary>
    public IEnumerable<IValueEntity> GetChildren(IValueRole role, IMetadataTypeLite instanceType, IPresentationOptions options,
      IUserDataHolder dataHolder, CancellationToken token) =>
      GetChildren((TRole)role, instanceType, options, dataHolder, token);

    protected abstract bool IsApplicable(TRole role, IMetadataTypeLite type, IPresentationOptions options, IUserDataHolder dataHolder);

    protected abstract IEnumerable<IValueEntity> GetChildren(TRole valueRole, IMetadataTypeLite instanceType, IPresentationOptions options,
      IUserDataHolder dataHolder, CancellationToken token);
  }
}
