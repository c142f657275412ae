/*
 * Collects the parts of a method signature through chained calls and turns them into one
 * MethodSignaturePresentation in Build. Each With method either stores a rendered string or pushes
 * a name part onto a stack, then returns the same builder. A null or empty argument leaves the
 * current value unchanged, so any part that is never set stays an empty string. Call order
 * matters: a later WithNamespace overrides the namespace taken from WithDeclaringType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils.CodeTextWriter;
using JetBrains.Metadata.Render.Parameters;
using JetBrains.Metadata.Render.ReturnValue;
using JetBrains.Util;
using Mono.Debugging.Client.CallStacks;
namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed;

public sealed class MethodSignatureBuilder
{
  private readonly List<Modifier> myModifiers = new();
  /// <summary>
  /// A stack enumerates last-pushed first, so pushing Outer and then Inner gives the name
  /// Inner.Outer in Build.
  /// </summary>
  private readonly Stack<string> myMethodNameParts = new();
  
  private string myReturnValue = "";
  private string myDeclaringType = "";
  private string myNamespace = "";
  private string myGenericArguments = "";
  private string myParameters = "";

  public Mono.Debugging.Client.CallStacks.MethodSignaturePresentation Build()
    =>
      new(myModifiers,
        myReturnValue, myDeclaringType,
        myNamespace, myMethodNameParts.Join("."),
        myGenericArguments,
        myParameters);

  public MethodSignatureBuilder AddModifier(Modifier modifier)
  {
    // Modifiers accumulate in call order, and adding the same modifier twice keeps both.
    myModifiers.Add(modifier);
    return this;
  }

  public MethodSignatureBuilder WithReturnValue([CanBeNull] MethodReturnValue returnValue)
  {
    if (returnValue is null)
    {
      return this;
    }

    myReturnValue = MetadataReturnValueRendererEx.GetReturnTypeString(
      returnValue.Type, returnValue.MetadataReturnValue, true);

    return this;
  }

  public MethodSignatureBuilder WithDeclaringType([CanBeNull] IMetadataClassType declaringType)
  {
    if (declaringType is null)
    {
      return this;
    }

    // This also replaces any namespace set earlier by WithNamespace.
    myDeclaringType = declaringType.RenderToCSharp(true);
    myNamespace = declaringType.Type.NamespaceName;

    return this;
  }

  public MethodSignatureBuilder WithNamespace([CanBeNull] string @namespace)
  {
    if (@namespace is null)
    {
      return this;
    }

    myNamespace = @namespace;
    return this;
  }

  public MethodSignatureBuilder WithMethodNamePart([CanBeNull] string methodName)
  {
    if (methodName is null)
    {
      return this;
    }

    myMethodNameParts.Push(methodName);
    return this;
  }

  public MethodSignatureBuilder WithMethodGenericArguments([CanBeNull] IReadOnlyList<MethodGenericArgument> genericArguments)
  {
    if (genericArguments is null || genericArguments.IsEmpty())
    {
      return this;
    }

    // Rendered type names are joined with a comma and a space, and no brackets are added here.
    myGenericArguments = string.Join(", ", genericArguments.Select(argument => argument.Type.RenderToCSharp(true)));

    return this;
  }
  
  public MethodSignatureBuilder WithParameters([CanBeNull] IReadOnlyList<MethodParameter> parameters)
  {
    if (parameters is null || parameters.IsEmpty())
    {
      return this;
    }

    // Each metadata parameter is mapped to its resolved type for the renderer, and ToDictionary
    // throws if two entries share the same MetadataParameter.
    myParameters =
      parameters.Select(parameter => parameter.MetadataParameter).ToArray()
        .RenderParameters(parameters.ToDictionary(
          parameter => parameter.MetadataParameter,
          parameter => parameter.Type), true, true);

    return this;
  }
}
