using System;
using System.Collections.Generic;
using System.Threading;
using JetBrains.Diagnostics;
using JetBrains.Util;
using MetadataLite.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using MetadataLite.Services;

namespace Mono.Debugging.Backend.Values.Render.ChildrenRenderers
{
  /// <summary>
  /// Default children renderer for <see cref="IChildReferencesEnumerator{TValue}"/> implementors 
  /// </summary>
  /// <typeparam name="TValue">The type of the value.</typeparam>
  /// <seealso cref="IChildrenRenderer{TValue}" />
  /// <seealso cref="IOrdered" />
  /// <seealso cref="IApplicable{IValueRole, IMetadataTypeLite, IPresentationOptions, IUserDataHolder}" />
  [DebuggerSessionComponent]
  public class DefaultChildrenRenderer<TValue> :
    IChildrenRenderer<TValue>
    where TValue : class
  {
    /// <summary>
    /// Gets or sets the value role factory.
    /// </summary>
    /// <value>
    /// The value role factory.
    /// </value>
    [Injected]
    public IValueRoleFactory<TValue> ValueRoleFactory { get; protected internal set; }
    
    /// <summary>
    /// Gets or sets the renderers.
    /// </summary>
    /// <value>
    /// The renderers.
    /// </value>
    [Injected]
    public IValueRenderers<TValue> Renderers { get; protected internal set; }
    
    /// <summary>
    /// Gets or sets the value metadata provider.
    /// </summary>
    /// <value>
    /// The value metadata provider.
    /// </value>
    [Injected]
    public IValueMetadataProvider<TValue> ValueMetadataProvider { get; protected internal set; }

    /// <summary>
    /// Gets a value indicating whether this instance is exclusive.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is exclusive; otherwise, <c>false</c>.
    /// </value>
    public bool IsExclusive => true;

    /// <summary>
    /// Gets the children.
    /// </summary>
    /// <param name="role">The role.</param>
    /// <param name="instanceType">Type of the instance.</param>
    /// <param name="options">The options.</param>
    /// <param name="dataHolder">The data holder.</param>
    /// <param name="token">The token.</param>
    /// <returns></returns>
    public IEnumerable<IValueEntity> GetChildren(IValueRole role, IMetadataTypeLite instanceType,
      IPresentationOptions options, IUserDataHolder dataHolder, CancellationToken token)
    {
      // Roles that do not enumerate child references produce no children and never an error. Each
      // child reference is wrapped in a new Value that shares this renderer's factory, renderers
      // and metadata provider.
      if (role is IChildReferencesEnumerator<TValue> enumerator)
        foreach (var valueReference in enumerator.GetChildReferences())
          yield return new Value<TValue>(valueReference, ValueRoleFactory, Renderers, ValueMetadataProvider);
    }

    /// <summary>
    /// Gets the priority.
    /// </summary>
    /// <value>
    /// The priority.
    /// </value>
    public int Priority => Int32.MinValue;

    /// <summary>
    /// Determines whether this renderer is applicable for the specified parameters.
    /// </summary>
    /// <param name="role">The <see cref="IValueRole" /> for which renderer is looking.</param>
    /// <param name="type">The <see cref="IMetadataTypeLite" /> for which renderer is looking.</param>
    /// <param name="options"></param>
    /// <param name="dataHolder"></param>
    /// <returns>
    ///   Returns whether this renderer is applicable for the specified parameters.
    /// </returns>
    public bool IsApplicable(IValueRole role, IMetadataTypeLite type, IPresentationOptions options, IUserDataHolder dataHolder)
    {
      // Always applicable, so every role has at least this renderer available; the fallback comes
      // from its lowest priority, not from filtering.
      return true;
    }
  }
}
