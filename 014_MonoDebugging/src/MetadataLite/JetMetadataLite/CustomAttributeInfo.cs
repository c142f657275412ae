/*
 * Reads the custom attributes of lite types and members and turns the ones the debugger acts on
 * into real attribute instances, dropping the rest. Each entry point maps every attribute through
 * TryParseKnownAttribute and filters out the nulls. The type overload can also walk up the
 * base-type chain. Results are produced lazily, so metadata is read only as the sequence is
 * enumerated.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.MetadataLite.JetMetadataLite
{
  /// <summary>The attributes the debugger acts on, made into the runtime's own attribute objects from their metadata.</summary>
  public static class CustomAttributeInfo
  {
    /// <summary>The known attributes on a type member.</summary>
    [NotNull]
    public static IEnumerable<Attribute> GetKnownAttributes([NotNull] IMetadataTypeMemberLite member) =>
      member.CustomAttributes.Select(TryParseKnownAttribute).Where(x => x != null);

    /// <summary>The known attributes on a type, and, when asked, on its base types.</summary>
    [NotNull]
    public static IEnumerable<Attribute> GetKnownAttributes([NotNull] this IMetadataTypeLite type, bool inherit)
    {
      // Starts at the type itself. With inherit set, it moves to GetBaseType until that gives
      // null, so the type's own attributes come before those of each base in turn. With inherit
      // unset, the loop ends after one pass.
      for (var current = type; current != null; current = inherit ? current.GetBaseType() : null)
        foreach (var attribute in current.CustomAttributes.Select(TryParseKnownAttribute).Where(x => x != null))
          yield return attribute;
    }

    /// <summary>The attribute as an object, when it is one the debugger knows; null otherwise.</summary>
    [CanBeNull]
    public static Attribute TryParseKnownAttribute([NotNull] IMetadataCustomAttributeLite attribute)
    {
      // The constructor values are taken out first so that each case below can match on their
      // count and types with a list pattern. A known name whose arguments fit no pattern falls
      // through to default and yields null.
      var arguments = attribute.ConstructorArguments.Select(x => x.Value).ToArray();
      switch (attribute.TypeFullName)
      {
        // The single value goes through Convert.ToInt32 so that any boxed integral form of the
        // state can be cast to the enum.
        case "System.Diagnostics.DebuggerBrowsableAttribute" when arguments is [var state]:
          return new DebuggerBrowsableAttribute((DebuggerBrowsableState)Convert.ToInt32(state));
        case "System.Diagnostics.DebuggerDisplayAttribute" when arguments is [string value]:
          var display = new DebuggerDisplayAttribute(value);
          // Only the Name and Type named arguments are copied and any other is ignored. A value
          // that is not a string sets the property to null.
          foreach (var named in attribute.NamedArguments)
            if (named.MemberName == nameof(DebuggerDisplayAttribute.Name)) display.Name = named.Value.Value as string;
            else if (named.MemberName == nameof(DebuggerDisplayAttribute.Type)) display.Type = named.Value.Value as string;
          return display;
        case "System.Diagnostics.DebuggerTypeProxyAttribute" when arguments is [var proxy]:
          // The proxy argument may arrive as a lite type, whose full name is then used, or already
          // as a type name string.
          return new DebuggerTypeProxyAttribute(proxy is IMetadataTypeLite proxyType ? proxyType.FullName : (string)proxy);
        // Two constructor forms are handled. This case takes one value holding the modes flags,
        // and the next takes two booleans for tracking and disabled optimizations.
        case "System.Diagnostics.DebuggableAttribute" when arguments is [var modes]:
          return new DebuggableAttribute((DebuggableAttribute.DebuggingModes)Convert.ToInt32(modes));
        case "System.Diagnostics.DebuggableAttribute" when arguments is [bool tracking, bool disableOptimizations]:
          return new DebuggableAttribute(tracking, disableOptimizations);
        // These marker attributes are built without looking at their constructor values, so no
        // argument pattern is checked.
        case "System.Diagnostics.DebuggerHiddenAttribute":
          return new DebuggerHiddenAttribute();
        case "System.Diagnostics.DebuggerStepThroughAttribute":
          return new DebuggerStepThroughAttribute();
        case "System.Diagnostics.DebuggerNonUserCodeAttribute":
          return new DebuggerNonUserCodeAttribute();
        case "System.Runtime.CompilerServices.CompilerGeneratedAttribute":
          return new CompilerGeneratedAttribute();
        default:
          return null;
      }
    }
  }
}
