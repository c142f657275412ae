using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using JetBrains.Util;
using MetadataLite.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.DelegateSubscribers;
using Mono.Debugging.Client.Values.Render;
using MetadataLite.Services;

namespace Mono.Debugging.Backend.Values.Render.ChildrenRenderers
{
  /// <summary>
  /// Children renderer for delegate object, that appends captured variables.
  /// </summary>
  /// <seealso cref="IChildrenRenderer{TValue}" />
  [DebuggerSessionComponent]
  public class DelegateObjectChildRenderer<TValue> :
    ChildrenRendererBase<TValue, IObjectValueRole<TValue>>
    where TValue : class
  {
    /// <summary>
    /// Object members are rendered by this inner renderer after the delegate-specific nodes, so
    /// delegate children come first.
    /// </summary>
    private readonly ObjectChildrenRenderer<TValue> myObjectChildrenRenderer;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="DelegateObjectChildRenderer{TValue}"/> class.
    /// </summary>
    /// <param name="objectChildrenRenderer">The object children renderer.</param>
    public DelegateObjectChildRenderer(ObjectChildrenRenderer<TValue> objectChildrenRenderer)
    {
      myObjectChildrenRenderer = objectChildrenRenderer;
    }

    /// <summary>
    /// Gets the children.
    /// </summary>
    /// <param name="valueRole">The value role.</param>
    /// <param name="instanceType">Type of the instance.</param>
    /// <param name="options">The options.</param>
    /// <param name="dataHolder">The data holder.</param>
    /// <param name="token">The token.</param>
    /// <returns></returns>
    [SuppressMessage("MelbeTra", "PossibleMultipleEnumeration")]
    protected override IEnumerable<IValueEntity> GetChildren(IObjectValueRole<TValue> valueRole, IMetadataTypeLite instanceType,
      IPresentationOptions options, IUserDataHolder dataHolder, CancellationToken token)
    {
      // IsApplicable already requires IDelegateValueRole, so this throw only fires if GetChildren
      // is called directly with another role.
      var delegateValueRole = valueRole as IDelegateValueRole<TValue>;
      if (delegateValueRole == null)
        throw new InvalidOperationException($"{nameof(DelegateObjectChildRenderer<TValue>)} can be use only with {nameof(IDelegateValueRole<TValue>)}");

      // Full invokes are allowed only for fetching captured variables. The subscriber list and the
      // object members still use the caller's options.
      var valueOptions = options.AllowFullInvokes(true);

      // Count and list are fetched separately. The list is enumerated lazily and only when there
      // are two or more subscribers.
      var subscribersCount = delegateValueRole.GetBoundedDelegatesCount(options);
      var subscribers = delegateValueRole.GetBoundedDelegates(options);
      switch (subscribersCount)
      {
        // With one subscriber, captured variables are shown only when the target method is
        // compiler-generated. A count of zero or below adds nothing and falls through to the
        // object members.
        case 1:
          var method = delegateValueRole.GetMethodPropertyAsMetadata(options);
          if (method != null && method.IsGeneratedMethod())
            yield return GetCapturedVars(delegateValueRole, method, valueOptions);
          break;
        case > 1:
          // Subscribers are named by index, for example "[0]", "[1]", "[2]" for three handlers.
          var subscriberValueReferences = subscribers
            .Select((x, i) =>
              new DelegateSubscriberValueReference<TValue>("[" + i + "]", x.ValueReference, ValueServices.RoleFactory, x.ValueReference.OriginatingFrame));
          yield return new SimpleEntityGroup("Subscribers",
            subscriberValueReferences.ToValues(ValueServices), true);
          break;
      }

      foreach (var entity in myObjectChildrenRenderer.GetChildren(valueRole, instanceType, options, dataHolder, token))
        yield return entity;
    }

    private IValueEntity GetCapturedVars(
      IDelegateValueRole<TValue> delegateValueRole,
      IMetadataMethodLite method,
      IValueFetchOptions options)
    {
      var capturedVars = Enumerable.Empty<IValueEntity>();
      // Hoisted variables are read only when the method's owner type is generated; otherwise the
      // captured-variables node is empty. A null target also gives an empty list, never null.
      if (method.OwnerType.IsGeneratedType())
      {
        var target = delegateValueRole.GetTarget(options);
        var hoistedVariables = target?.ValueReference.GetHoistedVariables(options)
          .Select(x => x.ToValue(ValueServices));
        capturedVars = hoistedVariables ?? Enumerable.Empty<IValueEntity>();
      }
          
      return new DelegateCapturedVariables(capturedVars);
    }

    /// <summary>
    /// Gets the priority.
    /// </summary>
    /// <value>
    /// The priority.
    /// </value>
    public override int Priority => 1;

    /// <summary>
    /// Determines whether this renderer is applicable for the given role, type and options.
    /// </summary>
    /// <param name="role">The <see cref="IValueRole"/> for which renderer is looking.</param>
    /// <param name="type">The <see cref="IMetadataTypeLite"/> for which renderer is looking.</param>
    /// <param name="options">The options.</param>
    /// <param name="dataHolder">The data holder.</param>
    /// <returns>
    ///   Returns whether this renderer is applicable for the given role, type and options.
    /// </returns>
    protected override bool IsApplicable(IObjectValueRole<TValue> role, IMetadataTypeLite type,
      IPresentationOptions options, IUserDataHolder dataHolder)
    {
      return role is IDelegateValueRole<TValue>;
    }
  }
}
