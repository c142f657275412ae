/*
 * Lists an object's members as the debugger's child nodes. The renderer applies to every object
 * role and hands the work to GetMembers, which the Raw View node reuses. GetMembers collects
 * fields and readable, non-indexer properties, sorts them by name and turns each into a value. It
 * then returns them flat or moves the non-public ones into a group. DelegateCapturedVariables is a
 * fixed group over a list it is given once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.Render.ChildrenRenderers
{
  /// <summary>
  /// The members of an object: its instance fields and properties (not indexers), by name;
  /// non-public ones only when the options show them (grouped apart when they ask to), and
  /// compiler-generated ones only when the options show those.
  /// </summary>
  [DebuggerSessionComponent]
  public class ObjectChildrenRenderer<TValue> : ChildrenRendererBase<TValue, IObjectValueRole<TValue>> where TValue : class
  {
    public override int Priority => 0;

    /// <summary>
    /// Always true, so applicability rests only on the base class's check that the role is an
    /// object role.
    /// </summary>
    protected override bool IsApplicable(IObjectValueRole<TValue> role, IMetadataTypeLite type, IPresentationOptions options, IUserDataHolder dataHolder) => true;

    protected override IEnumerable<IValueEntity> GetChildren(IObjectValueRole<TValue> valueRole, IMetadataTypeLite instanceType,
      IPresentationOptions options, IUserDataHolder dataHolder, CancellationToken token) =>
      GetMembers(valueRole, options, ValueServices, token);

    [NotNull]
    internal static IEnumerable<IValueEntity> GetMembers([NotNull] IObjectValueRole<TValue> role, [NotNull] IPresentationOptions options,
      [NotNull] IValueServicesFacade<TValue> valueServices, CancellationToken token)
    {
      // For example, a private field shows only when NonPublicMembers is set. A public member with
      // a compiler-generated name still stays hidden unless ShowCompilerGeneratedMembers is set.
      bool Shown(string name, bool isPublic) =>
        (isPublic || options.NonPublicMembers) && (options.ShowCompilerGeneratedMembers || !DotNetCompilerNamingUtil.IsCompilerGeneratedMemberName(name));

      var members = new List<(IValueReference<TValue> Reference, bool IsPublic)>();
      foreach (var field in role.GetInstanceFieldReferences(field => Shown(field.Name, field.IsPublic)))
        members.Add((field, field.Field.IsPublic));
      // Properties without a getter and indexers are dropped. A property's visibility is taken
      // from its getter, so a public property with a private getter counts as non-public.
      foreach (var property in role.GetInstancePropertyReferences(property => property.Getter != null && !property.IsIndexer() && Shown(property.Name, property.Getter.IsPublic)))
        members.Add((property, property.Property.Getter?.IsPublic == true));
      // Cancellation is checked once, after both member lists are built and before sorting and
      // value creation.
      token.ThrowIfCancellationRequested();

      // Fields are added first and OrderBy is stable, so a field and a property with the same name
      // keep the field ahead.
      var ordered = members.OrderBy(member => member.Reference.DefaultName).ToList();
      if (!options.GroupPrivateMembers)
        return ordered.Select(member => (IValueEntity)member.Reference.ToValue(valueServices)).ToList();
      var shown = ordered.Where(member => member.IsPublic).Select(member => (IValueEntity)member.Reference.ToValue(valueServices)).ToList();
      var nonPublic = ordered.Where(member => !member.IsPublic).Select(member => (IValueEntity)member.Reference.ToValue(valueServices)).ToList();
      // For members a (public), b (private) and c (public), the result is a, c, then a Non-Public
      // members group holding b. With no non-public members, no group is added.
      if (nonPublic.Count > 0)
        shown.Add(new SimpleEntityGroup("Non-Public members", nonPublic));
      return shown;
    }
  }

  public static class RawNodeEx
  {
    /// <summary>The "Raw View" node of an object shown through another view (a proxy's): the object's own members, as the options show them.</summary>
    [NotNull]
    public static IValueEntity GetRawNodeContent<TValue>([NotNull] this IObjectValueRole<TValue> role, [NotNull] IValueServicesFacade<TValue> valueServices,
      CancellationToken token, [NotNull] IPresentationOptions options) where TValue : class =>
      new SimpleEntityGroup("Raw View", ObjectChildrenRenderer<TValue>.GetMembers(role, options, valueServices, token));
  }

  /// <summary>The variables a lambda captured, shown under a delegate.</summary>
  public sealed class DelegateCapturedVariables : IValueGroup
  {
    /// <summary>
    /// Copied once in the constructor, so later changes to the passed sequence do not reach the
    /// group.
    /// </summary>
    private readonly IReadOnlyList<IValueEntity> myVariables;

    public DelegateCapturedVariables([NotNull] IEnumerable<IValueEntity> variables) => myVariables = variables.ToList();

    public string SimpleName => "Captured variables";

    public bool IsTop => true;

    /// <summary>
    /// The options and token are ignored, and the same list is returned on every call.
    /// </summary>
    public IEnumerable<IValueEntity> GetChildren(IPresentationOptions options, CancellationToken token = default) => myVariables;
  }
}
