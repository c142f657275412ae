/*
 * Recovers hoisted arguments, hoisted locals, the captured outer `this` and primary-constructor
 * fields by walking the instance fields of compiler-generated objects, such as closures and state
 * machines, that a frame's `this` reference points to. Fields are classified by name through
 * DotNetCompilerNamingUtil. Closure-reference fields are not reported themselves; the objects they
 * point to are searched recursively. Visited sets shared across the recursion stop the same
 * closure from being entered twice. An extracted-names set lets the first occurrence of a name
 * hide any later field with the same name. Found values are wrapped in
 * CapturedValueReferenceDecorator and flagged as captured and pinnable to top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values;

/// <summary>
/// Extracts different variables from Generated class (<see cref="MetadataTypeLiteEx.IsGeneratedType"/>).
/// </summary>
internal static class HoistedValuesExtractor
{
  /// <summary>
  /// Yields nothing unless the reference resolves to an object whose type is generated. Each
  /// instance field that passes CanBeCapturedArgumentName then becomes an Argument-origin decorator
  /// that keeps the field's DefaultName as its display name.
  /// </summary>
  public static IEnumerable<IValueReference<TValue>> GetHoistedArguments<TValue>([NotNull]
    this IValueReference<TValue> virtualThis, [NotNull] IValueFetchOptions options)
    where TValue : class
  {
    var objectValueRole = virtualThis.AsObjectSafe(options);
    if (objectValueRole is null)
      yield break;

    if (!objectValueRole.Type.IsGeneratedType())
      yield break;

    foreach (var field in objectValueRole.GetInstanceFieldReferences(field =>
               DotNetCompilerNamingUtil.CanBeCapturedArgumentName(field.Name)))
    {
      yield return new CapturedValueReferenceDecorator<TValue>(field, field.DefaultName,
        ValueOriginKind.Argument, ValueFlags.CapturedValue | ValueFlags.PinnableToTop);
    }
  }

  /// <summary>
  /// Callers can pass the same alreadyVisited set across several calls so that closure types
  /// already walked are skipped. Each call still starts its own empty set of extracted names.
  /// </summary>
  public static IEnumerable<IValueReference<TValue>> GetHoistedVariables<TValue>([NotNull]
    this IValueReference<TValue> virtualThis, [NotNull] IValueFetchOptions options,
    [CanBeNull] HashSet<IMetadataTypeLite> alreadyVisited = null)
    where TValue : class
  {
    // We should not link up different CompletionBlocks in GeneratedType
    // so no reason to pass alreadyExtracted between each hoisted value search iterations aside from `semi root ref`
    return GetHoistedVariablesInternal(virtualThis, options, alreadyVisited, new HashSet<string>());
  }

  private static IEnumerable<IValueReference<TValue>> GetHoistedVariablesInternal<TValue>([NotNull]
    this IValueReference<TValue> virtualThis, [NotNull] IValueFetchOptions options,
    [CanBeNull] HashSet<IMetadataTypeLite> alreadyVisited, [NotNull] HashSet<string> alreadyExtracted)
    where TValue : class
  {
    // there might be no locally scoped fields (after optimization) so we don't need LocalVariableScope
    // in this instance we hoisted value from `semi root ref` object
    var framePhysicalAdapter = GetFramePhysicalAdapter(virtualThis);

    // Both the root type and the field list come from the object role of the current root; an
    // unresolvable role gives a null type or an empty field list. Field references are value
    // references themselves, so each field is passed on unchanged as the root of the next level.
    foreach (var hoistedVariable in GetHoistedVariablesInternalImpl<IValueReference<TValue>, IFieldValueReference<TValue>>(virtualThis, framePhysicalAdapter,
               arg => GetThisPrimaryRole<TValue>(arg, options)?.Type,
               arg => GetThisPrimaryRole<TValue>(arg, options)?.GetInstanceFieldReferences() ?? EmptyArray<IFieldValueReference<TValue>>.Instance,
               GetInstanceFieldMemberLite,
               field => field,
               alreadyVisited, alreadyExtracted))
    {
      // Re-wraps the raw field under the resolved local name. The origin is always LocalVariable
      // here, because this walk never produces arguments.
      yield return new CapturedValueReferenceDecorator<TValue>(hoistedVariable.Field, hoistedVariable.Name,
        hoistedVariable.OriginKind, ValueFlags.CapturedValue | ValueFlags.PinnableToTop);
    }
  }

  private static IFramePhysicalAdapter GetFramePhysicalAdapter<TValue>([NotNull] IValueReference<TValue> virtualThis)
    where TValue : class
  {
    // Requires the originating frame to implement IStackFrameInternal; any other frame type makes
    // the cast throw.
    return ((IStackFrameInternal)virtualThis.OriginatingFrame).PhysicalAdapter;
  }

  private static MetadataInstanceFieldMemberLite GetInstanceFieldMemberLite<TValue>([NotNull]
    IFieldValueReference<TValue> fieldValueReference) where TValue : class
  {
    // Any field reference that is not a plain InstanceFieldValueReference is marked as a
    // primary-constructor field. The this-reference and closure-reference checks then reject it,
    // so it is only ever treated as a named value.
    var isPrimaryCtor = fieldValueReference is not InstanceFieldValueReference<TValue>;
    return new MetadataInstanceFieldMemberLite(fieldValueReference.Field, isPrimaryCtor);
  }

  /// <summary>
  /// A generic depth-first walk over one root object. Delegates supply the root's type, its fields,
  /// each field's metadata, and the conversion of a field into the next root. This keeps the
  /// traversal independent of the concrete value type.
  /// </summary>
  private static IEnumerable<HoistedVariable<TField>> GetHoistedVariablesInternalImpl<TType, TField>([NotNull] this TType root,
    [CanBeNull] IFramePhysicalAdapter framePhysicalAdapter, [NotNull] Func<TType, IMetadataTypeLite> getRootMetadata,
    [NotNull] Func<TType, IEnumerable<TField>> getFields, [NotNull] Func<TField, MetadataInstanceFieldMemberLite> getFieldMetadata, [NotNull] Func<TField, TType> toRoot,
    [CanBeNull] HashSet<IMetadataTypeLite> alreadyVisited, [NotNull] HashSet<string> alreadyExtracted)
  {
    var rootMetadata = getRootMetadata(root);
    if (rootMetadata is null)
      yield break;
    // Only roots of a generated type get their angle-bracketed field names decoded as locals; in
    // any other root those fields yield no name.
    var isIterator = rootMetadata.IsGeneratedType();

    foreach (var field in getFields(root))
    {
      var fieldMetadataInstance = getFieldMetadata(field);

      // semi root ref, not null start point type
      if (fieldMetadataInstance.IsHoistedThisReference()) continue;

      // The contents of a nested closure are emitted at the position of its closure field, before
      // the outer fields that follow it. This ordering decides which object wins when two share a
      // name.
      if (fieldMetadataInstance.IsClosureReferenceField())
      {
        // var ability to catch GeneratedType
        // does not explore circular references. In theory, can cause a storage overflow!
        alreadyVisited ??= new HashSet<IMetadataTypeLite>();

        // Keyed by the field's declared type, so two closure fields of the same generated type are
        // walked only once.
        if (alreadyVisited.Add(fieldMetadataInstance.FieldType.Type))
        {
          foreach (var hoistedVariable in GetHoistedVariablesInternalImpl(toRoot(field), framePhysicalAdapter,
                     getRootMetadata, getFields, getFieldMetadata, toRoot,
                     alreadyVisited, alreadyExtracted))
          {
            yield return hoistedVariable;
          }
        }
      }
      else
      {
        // do not use alreadyExtracted.Add(fieldMetadataInstance.Name) as there might be statics too
        var hoistedMemberName = TryGetHoistedVariableName(fieldMetadataInstance, framePhysicalAdapter, isIterator);
        // First occurrence wins. For example, if an earlier object yields "x" and a nested closure
        // later also holds "x", the second one is dropped.
        if (hoistedMemberName is { } && alreadyExtracted.Add(hoistedMemberName))
        {
          yield return new HoistedVariable<TField>(field, hoistedMemberName, ValueOriginKind.LocalVariable);
        }
      }
    }
  }

  private static string TryGetHoistedVariableName([NotNull] MetadataInstanceFieldMemberLite instanceFieldMetadataInstance,
    [CanBeNull] IFramePhysicalAdapter framePhysicalAdapter, bool isIterator)
  {
    var instanceField = instanceFieldMetadataInstance.FieldType;
    var fieldName = instanceField.Name;
    // Assumes a non-empty field name. Worked cases: a plain field "count" returns "count"; a name
    // containing '$' returns null; an angle-bracketed name returns a local name only for iterator
    // roots whose decoding succeeds.
    if (fieldName[0] == '<')
    {
      if (isIterator && instanceField.GetHoistedLocalFieldName(framePhysicalAdapter, out var localName))
      {
        return localName;
      }
    }
    else if (!fieldName.Contains("$"))
    {
      return fieldName;
    }

    return null;
  }

  /// <summary>
  /// Takes the frame adapter from the field's own originating frame rather than from the root.
  /// </summary>
  private static string GetHoistedVariableName<TValue>(IFieldValueReference<TValue> field, bool isIterator) where TValue : class
  {
    return TryGetHoistedVariableName(GetInstanceFieldMemberLite(field), GetFramePhysicalAdapter(field), isIterator);
  }

  /// <summary>
  /// Returns names from one level only. It does not descend into closure-reference fields, and it
  /// does not deduplicate names.
  /// </summary>
  public static IEnumerable<string> GetHoistedMemberNamesOf<TValue>([NotNull] IValueReference<TValue> virtualThis, [NotNull] IValueFetchOptions options)
    where TValue : class
  {
    var primaryObjectRole = GetThisPrimaryRole<TValue>(virtualThis, options);
    if (primaryObjectRole is null)
      yield break;

    var isIterator = primaryObjectRole.Type.IsGeneratedType();
    var fields = primaryObjectRole.GetInstanceFieldReferences();
    // Doesn't return arguments, check for virtualthis-, closure-ref- fields
    foreach (var field in fields)
    {
      if (!field.IsHoistedThisReference() && !field.IsClosureReferenceField())
      {
        var hoistedMemberName = GetHoistedVariableName(field, isIterator);
        if (hoistedMemberName is { })
        {
          yield return hoistedMemberName;
        }
      }
    }
  }

  /// <summary>
  /// Extracts semi root reference in multi-hole generated classes
  /// I.e. SoftExpressionCSharpToRiderTests.MultiGenericTestMethodWithThisAfterAwaitProblem
  /// and SoftExpressionCSharpToRiderTests.GlobalsContextMultiGenericTestMethodWithThisAfterAwaitProblem
  /// sectionUnit.<testMethodImplGlobalsContext>d__128`1 - first generated class instance access by non_public_usr field
  /// val.<testMethodImplGlobalsContext>d__128`2 - second generated class instance access by non_public_env field
  /// </summary>
  public static IValueReference<TValue> GetHoistedThisReference<TValue>([NotNull] this IValueReference<TValue> physicalThis, [NotNull] IValueFetchOptions options)
    where TValue : class
  {
    // Starts the search with no visited set; the implementation creates one only when it meets a
    // closure-reference field.
    return GetHoistedThisReferenceImpl<TValue>(physicalThis, options);
  }

  private static IValueReference<TValue> GetHoistedThisReferenceImpl<TValue>([NotNull] this IValueReference<TValue> physicalThis,
    [NotNull] IValueFetchOptions options, [CanBeNull] HashSet<IMetadataFieldLite> alreadyVisited = null) where TValue : class
  {
    var primaryObjectRole = GetThisPrimaryRole<TValue>(physicalThis, options);

    // should not be null in theory. Means thread var
    if (primaryObjectRole is null)
      return null;
    // Fields are checked in order and the first hit returns. A closure field listed before the
    // this-reference field is therefore searched first, and its result takes precedence.
    var fields = primaryObjectRole.GetInstanceFieldReferences();
    foreach (var field in fields)
    {
      // it's should be thisRef, iterationCurrent i.e. targetType!
      if (field.IsHoistedThisReference())
      {
        // Named with the standard `this` name and given origin This, so it appears in place of the
        // physical `this`.
        return new CapturedValueReferenceDecorator<TValue>(field, ValueReferenceNamingUtil.GetThisName(),
          ValueOriginKind.This, ValueFlags.CapturedValue | ValueFlags.PinnableToTop);
      }

      // var ability to catch generatedType (i.e. server project)
      // does not explore circular references. In theory, can cause a storage overflow!
      if (field.IsClosureReferenceField())
      {
        alreadyVisited ??= new HashSet<IMetadataFieldLite>();
        // Keyed on field metadata, unlike the type-keyed set used by the variable walk; a null
        // result from one branch lets the loop continue with later fields.
        if (alreadyVisited.Add(field.Field))
        {
          var thisRef = GetHoistedThisReferenceImpl(field, options, alreadyVisited);
          if (thisRef != null) return thisRef;
        }
      }
    }

    return null;
  }

  private static bool IsHoistedThisReference<TValue>([NotNull] this IValueReference<TValue> reference)
    where TValue : class
  {
    // Only plain instance field references qualify, so primary-constructor references are never
    // treated as a captured `this`.
    return reference is InstanceFieldValueReference<TValue> instanceField
           && DotNetCompilerNamingUtil.IsHoistedThisReferenceFieldName(instanceField.Field.Name);
  }

  public static IEnumerable<MetadataInstanceFieldMemberLite> GetInstanceFields([NotNull] IMetadataTypeLite type,
    [NotNull] Func<IMetadataFieldLite, bool> filter)
  {
    // Static fields are removed before filter runs, so filter is only ever called on instance
    // fields.
    foreach (var field in type.GetFields()
               .Where(field => !field.IsStatic && filter(field)))
    {
      // we need to return members of primaryctor, it might help to make lambda work
      var isPrimaryCtor = DotNetCompilerNamingUtil.TryExtractPrimaryCtorFieldName(field.Name, out _);
      // store only primary attributer flag, GetHoistedVariableName extracts name for captured field!
      yield return new MetadataInstanceFieldMemberLite(field, isPrimaryCtor);
    }
  }

  private static bool IsHoistedThisReference([NotNull]
    this MetadataInstanceFieldMemberLite instanceField)
  {
    // Primary-constructor fields are excluded even when their name would match the this-reference
    // pattern.
    return !instanceField.IsPrimaryCtor
           && DotNetCompilerNamingUtil.IsHoistedThisReferenceFieldName(instanceField.FieldType.Name);
  }

  private static bool IsClosureReferenceField([NotNull]
    this MetadataInstanceFieldMemberLite instanceField)
  {
    // Same exclusion as the this-reference check, applied to the closure-reference name pattern.
    return !instanceField.IsPrimaryCtor
           && DotNetCompilerNamingUtil.IsClosureReferenceFieldName(instanceField.FieldType.Name);
  }

  /// <summary>
  /// FieldType holds the field metadata itself, not the field's type; IsPrimaryCtor controls which
  /// name checks apply to it.
  /// </summary>
  public record MetadataInstanceFieldMemberLite(IMetadataFieldLite FieldType, bool IsPrimaryCtor)
  {
  }

  /// <summary>
  /// Carries the original field together with its resolved display name and origin, until it is
  /// wrapped as a decorator.
  /// </summary>
  private record HoistedVariable<T>(T Field, string Name, ValueOriginKind OriginKind)
  {
  }

  private static bool IsClosureReferenceField<TValue>([NotNull]
    this IValueReference<TValue> reference)
    where TValue : class
  {
    return reference is InstanceFieldValueReference<TValue> instanceField
           && DotNetCompilerNamingUtil.IsClosureReferenceFieldName(instanceField.Field.Name);
  }

  public static bool IsClosureReferenceLocal<TValue>([NotNull] this IValueReference<TValue> reference)
  {
    // Checks only DefaultName; IsReferenceLocalOfGeneratedClosureType adds a type check on top of
    // this.
    return DotNetCompilerNamingUtil.IsClosureReferenceLocalName(reference.DefaultName);
  }

  public static bool IsReferenceLocalOfGeneratedClosureType<TValue>([NotNull] this IValueReference<TValue> reference, IValueFetchOptions options)
    where TValue : class
  {
    if (IsClosureReferenceLocal(reference))
    {
      var objectRole = GetThisPrimaryRole<TValue>(reference, options);
      // Comparing with true turns an unresolvable role into false instead of null.
      return objectRole?.Type.IsGeneratedType() == true;
    }

    return false;
  }

  public static bool IsGeneratedTemporaryLocal<TValue>([NotNull] this IValueReference<TValue> reference)
  {
    return DotNetCompilerNamingUtil.IsGeneratedTemporaryLocalName(reference.DefaultName);
  }

  /// <summary>
  /// The mcs-style form is accepted without any scope check. The Roslyn-style form is accepted only
  /// when its scope is active at the current IP, which hides same-named locals from sibling scopes.
  /// For example, a scope index of 3 is checked as scope 2.
  /// </summary>
  private static bool GetHoistedLocalFieldName(this IMetadataFieldLite field, IFramePhysicalAdapter framePhysicalAdapter, out string localName)
  {
    localName = string.Empty;
    var fieldName = field.Name;

    return DotNetCompilerNamingUtil.GetHoistedLocalFieldInfoMcsStyle(fieldName, out localName)
           || (DotNetCompilerNamingUtil.GetHoistedLocalFieldInfo(fieldName, out localName, out var scopeIndex)
               && framePhysicalAdapter!.ScopeMatchesCurrentIP(scopeIndex - 1)); // to match roslyn metadata
  }

  public static IEnumerable<PrimaryCtorFieldValueReference<TValue>> GetPrimaryCtorFields<TValue>(
    [NotNull] IValueReference thisValueReference, [NotNull] IValueFetchOptions options, ILogger logger,
    [NotNull] Func<string, bool> filter)
    where TValue : class
  {
    // Uses the declared type, which is available before the value itself is resolved.
    var type = thisValueReference.DeclaredType;

    if (type == null)
    {
      logger.Error("Can't get type of this, primary ctor fields may be shown wrongly");
      yield break;
    }

    // If no field name matches the primary-constructor pattern, the method returns early without
    // resolving the object role.
    if (type.GetFields().All(x => !DotNetCompilerNamingUtil.IsPrimaryCtorField(x.Name)))
      yield break;

    var thisObjectRole = GetThisPrimaryRole<TValue>(thisValueReference, options);
    if (thisObjectRole is null)
      yield break;

    var instanceFields = thisObjectRole.GetInstanceFieldReferences();
    foreach (var field in instanceFields)
    {
      // filter receives the extracted parameter name, not the raw field name. The cast assumes
      // every instance field reference is an InstanceFieldValueReference.
      if (DotNetCompilerNamingUtil.TryExtractPrimaryCtorFieldName(field.Field.Name, out var fieldName) &&
          filter(fieldName))
        yield return ((InstanceFieldValueReference<TValue>)field).CreatePrimaryCtorValueReference();
    }
  }

  [CanBeNull]
  private static IObjectValueRole<TValue> GetThisPrimaryRole<TValue>([NotNull] this IValueReference thisValueReference, [NotNull] IValueFetchOptions options)
    where TValue : class
  {
    // An object role is used directly, and a pointer-like role is dereferenced to the object it
    // points to. Any other role yields null, and every caller treats null as nothing to report.
    switch (thisValueReference.GetPrimaryRole(options))
    {
      case IObjectValueRole<TValue> objectValueRole:
        return objectValueRole;

      case IPointerLikeValueRole<TValue> pointerLikeValueRole:
        return pointerLikeValueRole.UnderlyingValueReference.AsObjectSafe(options);

      default:
        return null;
    }
  }
}
