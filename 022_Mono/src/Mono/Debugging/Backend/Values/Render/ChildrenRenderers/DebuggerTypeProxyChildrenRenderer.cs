using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Util;
using MetadataLite.API;
using MetadataLite.JetMetadataLite;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using MetadataLite.Services;

namespace Mono.Debugging.Backend.Values.Render.ChildrenRenderers
{
  /// <summary>
  /// The class uses <see cref="DebuggerTypeProxyAttribute"/> for creating a Proxy view for the specified type.
  /// </summary>
  /// <seealso cref="ChildrenRendererBase{TValue,TRole}" />
  [DebuggerSessionComponent]
  public class DebuggerTypeProxyChildrenRenderer<TValue> :
    ChildrenRendererBase<TValue, IObjectValueRole<TValue>>
    where TValue : class
  {
    /// <summary>
    /// Gets or sets the type universe.
    /// </summary>
    /// <value>
    /// The type universe.
    /// </value>
    [Injected]
    public global::TypeSystem.ITypeUniverse TypeUniverse { get; [UsedImplicitly] protected internal set; }
    
    /// <summary>
    /// Gets or sets the invocator.
    /// </summary>
    /// <value>
    /// The invocator.
    /// </value>
    [Injected]
    public IMetadataLiteInvocator<TValue> Invocator { get; [UsedImplicitly] protected internal set; }
    
    /// <summary>
    /// Gets the children.
    /// </summary>
    /// <param name="valueRole">The value role.</param>
    /// <param name="instanceType">Type of the instance.</param>
    /// <param name="options">The options.</param>
    /// <param name="dataHolder">The data holder.</param>
    /// <param name="token">The token.</param>
    /// <returns></returns>
    protected override IEnumerable<IValueEntity> GetChildren(IObjectValueRole<TValue> valueRole, IMetadataTypeLite instanceType, IPresentationOptions options, IUserDataHolder dataHolder, CancellationToken token)
    {
      // Only the first DebuggerTypeProxyAttribute found is used; inherited attributes are not
      // searched. IsApplicable checks for the attribute, so reaching the throw means the two
      // lookups disagreed.
      var attribute = instanceType.GetKnownAttributes(false).OfType<DebuggerTypeProxyAttribute>()
        .FirstOrDefault();
      if (attribute == null)
        throw new InvalidOperationException("No DebuggerTypeProxyAttribute on type " + instanceType.FullName);

      var proxyTypeName = attribute.ProxyTypeName;
      var nameToParse = global::TypeSystem.TypeNamesUtil.ParseTypeName(proxyTypeName);
      if (!(nameToParse is JetBrains.Metadata.Reader.API.IMetadataClassType proxyTypeMetadata))
        yield break;

      // A proxy name with no assembly part is resolved against the inspected type's own assembly.
      // For example "Foo.BarProxy" becomes "Foo.BarProxy, <assembly full name>".
      if (proxyTypeMetadata.Type.DeclaringAssemblyName == null)
      {
        var assembly = instanceType.Assembly;
        if (assembly?.FullName == null) yield break;

        proxyTypeMetadata =
          global::TypeSystem.TypeNamesUtil.ParseTypeName($"{proxyTypeName}, {assembly.FullName}") as
            JetBrains.Metadata.Reader.API.IMetadataClassType;
      }

      // The re-parse with the assembly name may not give a class type, so the null check has to
      // come after both branches.
      if (proxyTypeMetadata == null)
        yield break;

      var frame = valueRole.ValueReference.OriginatingFrame;
      var proxyType = TypeUniverse.GetTypeByAssemblyQualifiedName(frame, proxyTypeMetadata);
      if (proxyType == null)
      {
        Logger.Trace($"Cannot load proxy type {proxyTypeName} for type {instanceType.FullName}");
        yield break;
      }

      // An open generic proxy is closed over the instance's generic arguments. This assumes the
      // proxy declares as many generic parameters as the instance type has arguments.
      if (proxyType.GenericParameterCount > 0)
        proxyType = proxyType.MakeGenericType(instanceType.GenericArguments);

      // CreateProxyInstance returns null when no single-parameter constructor exists, and then
      // no children are produced.
      var proxyValue = CreateProxyInstance(proxyType, valueRole.ValueReference, ValueServices, Invocator, Logger);
      if (proxyValue == null)
        yield break;
      // Proxy members are shown as a public, flat view. Private members, grouping,
      // compiler-generated members and raw nodes for browsable values are all turned off.
      foreach (var entity in proxyValue.GetChildren(options.WithOverridden(opts =>
        {
          opts.NonPublicMembers = false;
          opts.GroupPrivateMembers = false;
          opts.RawNodeForDebuggerBrowsableValues = false;
          opts.ShowCompilerGeneratedMembers = false;
        }), token))
      {
        // Cancellation is checked before each child is yielded, so a slow proxy enumeration can be
        // stopped between items.
        token.ThrowIfCancellationRequested();
        yield return entity;
      }

      // The raw node always comes last. It turns proxy evaluation off so that expanding it lists
      // the real members and does not reach this renderer again.
      yield return valueRole.GetRawNodeContent(ValueServices, token, options.WithOverridden(opts =>
      {
        opts.EvaluateDebuggerTypeProxy = false;
      }));
    }

    /// <summary>
    /// Determines whether this renderer [is applicable] [the specified role].
    /// </summary>
    /// <param name="role">The role.</param>
    /// <param name="type">The type.</param>
    /// <param name="options">The options.</param>
    /// <param name="dataHolder">The data holder.</param>
    /// <returns>
    ///   <c>true</c> if this renderer [is applicable] [the specified role]; otherwise, <c>false</c>.
    /// </returns>
    protected override bool IsApplicable(IObjectValueRole<TValue> role, IMetadataTypeLite type,
      IPresentationOptions options, IUserDataHolder dataHolder)
    {
      // All four conditions are required. A value with no frame has nowhere to construct the
      // proxy, and turning off EvaluateDebuggerTypeProxy is how the raw node opts out.
      return role.ValueReference.HasFrame() &&
             role.ValueReference.HasValue() &&
             options.EvaluateDebuggerTypeProxy &&
             type.HasCustomAttribute(typeof(DebuggerTypeProxyAttribute).FullName);
    }

    /// <summary>
    /// Gets the priority.
    /// </summary>
    /// <value>
    /// The priority.
    /// </value>
    public override int Priority => 100;

    /// <summary>
    /// Creates the proxy instance.
    /// </summary>
    /// <param name="proxyType">Type of the proxy.</param>
    /// <param name="originalValueReference">The original value reference.</param>
    /// <param name="valueServices">The value services.</param>
    /// <param name="invocator">The invocator.</param>
    /// <param name="logger">The logger.</param>
    /// <returns></returns>
    public static IValue<TValue> CreateProxyInstance(IMetadataTypeLite proxyType,
      IValueReference<TValue> originalValueReference, IValueServicesFacade<TValue> valueServices,
      IMetadataLiteInvocator<TValue> invocator, ILogger logger)
    {
      // The first constructor with exactly one parameter is taken. Its parameter type is not
      // checked against the inspected value.
      var ctor = proxyType.GetMethods().FirstOrDefault(method => method.IsConstructor && method.Parameters.Length == 1);
      if (ctor == null)
      {
        logger.Trace($"Cannot find constructor on proxy type {proxyType.FullName}");
        return null;
      }

      var proxyValueReference = new DebuggerTypeProxyValueReference<TValue>(
        proxyType, ctor, originalValueReference, valueServices, invocator);
      return proxyValueReference.ToValue(valueServices);
    }
  }
}
