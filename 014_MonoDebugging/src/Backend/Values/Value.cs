/*
 * Wraps a reference to a debuggee value together with the role factory, renderers and metadata
 * provider used to show it. The role is read from the reference each time it is asked for and is
 * not kept. Every GetChildren call therefore reads the value again before the renderers list its
 * children.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Mono.Debugging.Client.Values;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.Render;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.MetadataLite.Services;

namespace Mono.Debugging.Backend.Values
{
  /// <summary>A value of the debuggee as the debugger shows it: read through its reference, shown by the session's renderers.</summary>
  public class Value<TValue> : IValue<TValue>
  {
    public Value([NotNull] IValueReference<TValue> valueReference, [NotNull] IValueRoleFactory<TValue> roleFactory,
      [NotNull] IValueRenderers<TValue> renderers, [NotNull] IValueMetadataProvider<TValue> metadataProvider)
    {
      ValueReference = valueReference;
      RoleFactory = roleFactory;
      Renderers = renderers;
      MetadataProvider = metadataProvider;
    }

    public IValueReference<TValue> ValueReference { get; }

    [NotNull] public IValueRoleFactory<TValue> RoleFactory { get; }
    [NotNull] public IValueRenderers<TValue> Renderers { get; }
    [NotNull] public IValueMetadataProvider<TValue> MetadataProvider { get; }

    public string SimpleName => ValueReference.DefaultName;

    public IValueRole GetPrimaryRole(IValueFetchOptions options) => ValueReference.GetPrimaryRole(options);

    /// <summary>
    /// Returns null only for ValueException and EvaluatorException. Any other exception thrown
    /// while reading the role still propagates.
    /// </summary>
    public IValueRole GetPrimaryRoleNoThrow(IValueFetchOptions options)
    {
      try
      {
        return GetPrimaryRole(options);
      }
      catch (Exception e) when (e is ValueException || e is EvaluatorException)
      {
        return null;
      }
    }

    public IEnumerable<IValueEntity> GetChildren(IPresentationOptions options, CancellationToken token = default)
    {
      var role = GetPrimaryRole(options);
      // Unlike the NoThrow variant, a failure to read the role escapes here. The renderers receive
      // the metadata type of the role's reified type.
      return Renderers.GetChildren(role, role.ReifiedType.MetadataType, options, token);
    }

    public override string ToString() => SimpleName;
  }
}
