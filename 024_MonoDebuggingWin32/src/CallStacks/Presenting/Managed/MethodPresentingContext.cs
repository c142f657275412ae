/*
 * Carries everything a presenter needs to show one method: where the method came from, the method
 * itself, a type resolver, the symbols source and the options. Its helpers turn the method's
 * return value, declaring type, generic arguments and parameters into resolved forms by passing
 * each type through the context's resolver. Each helper takes an optional argument and falls back
 * to the presented method when that argument is null. With makes a copy that points at another
 * method, so presenters further down a chain can reuse the same source and settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Win32.CallStacks.Presenting.Managed.TypeResolvers;
using Debugger.Common;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Implementations.Async;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Implementations.Closure;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed;

public record MethodPresentingContext(
  [NotNull] PresentingSource Source,
  [NotNull] IMetadataMethod PresentedMethod,
  [NotNull] ITypeResolver TypeResolver,
  SymbolsSourceType SymbolsSourceType,
  [NotNull] MethodPresentationOptions Options)
{
  public MethodPresentingContext With(
    [NotNull] IMetadataMethod presentedMethod,
    [NotNull] ITypeResolver typeResolver,
    MethodPresentationOptions options = null)
  {
    // The record's with expression returns a new context and leaves this one unchanged. Passing
    // null options keeps the current options.
    return this with
    {
      PresentedMethod = presentedMethod,
      TypeResolver = typeResolver,
      Options = options ?? Options
    };
  }

  [CanBeNull]
  public MethodReturnValue ResolveReturnValue([CanBeNull] IMetadataReturnValue returnValue = null)
  {
    // If both the argument and the method's own return value are null, the result is null.
    var retVal = returnValue ?? PresentedMethod.ReturnValue;
    if (retVal is null)
      return null;
    return new MethodReturnValue(retVal, TypeResolver.Resolve(retVal.Type));
  }

  [CanBeNull]
  public IMetadataClassType ResolveDeclaringType(bool stripCompilerGeneratedTypes)
  {
    return ResolveType(PresentedMethod.DeclaringType, stripCompilerGeneratedTypes);
  }

  [CanBeNull]
  public IMetadataClassType ResolveType(
    [CanBeNull] IMetadataTypeInfo type,
    bool stripCompilerGeneratedTypes)
  {
    if (type is null)
      return null;
    
    // If the walk finds no usable type, the result falls back to the original type, so the result
    // is never null for a non-null input.
    var presentedType = stripCompilerGeneratedTypes
      ? GetClosestNonCompilerGeneratedType(type) ?? type
      : type;
    var resolvedTypeParameters = presentedType
      .TypeParameters
      .Select(TypeResolver.Resolve)
      .ToArray();
    return MetadataTypeFactory.CreateClassType(presentedType, resolvedTypeParameters, null, false);
  }
  
  [NotNull]
  public IReadOnlyList<MethodGenericArgument> ResolveGenericArguments(
    [CanBeNull] ICollection<IMetadataTypeParameter> genericArguments = null)
  {
    var args = genericArguments ?? PresentedMethod.TypeParameters;
    // A null or empty list yields an empty array, never null.
    if (args is null || args.Count == 0)
    {
      return [];
    }

    return args
      .Select(argument => new MethodGenericArgument(argument, TypeResolver.Resolve(argument)))
      .ToArray();
  }

  [NotNull]
  public IReadOnlyList<MethodParameter> ResolveParameters(
    [CanBeNull] ICollection<IMetadataParameter> parameters = null)
  {
    var @params = parameters ?? PresentedMethod.Parameters;
    if (@params is null || @params.Count == 0)
      return [];

    return @params
      .Select(parameter => new MethodParameter(parameter, TypeResolver.Resolve(parameter.Type)))
      .ToArray();
  }

  [CanBeNull]
  private static IMetadataTypeInfo GetClosestNonCompilerGeneratedType([CanBeNull] IMetadataTypeInfo type)
  {
    IMetadataTypeInfo last = null;
    // The walk moves outward through declaring types, and a compiler-generated type clears the
    // candidate. Example: for B nested in generated <>c nested in A, B is set first, <>c then
    // clears it, and A is chosen. If the outermost type is generated, the result is null.
    for (var current = type; current is not null; current = current.DeclaringType)
    {
      if (current.IsCompilerGenerated())
        last = null;
      else
        last ??= current;
    }

    return last;
  }
}
