/*
 * Answers reflection-style questions about metadata types and their members for the debugger. Most
 * type lookups first resolve the type's definition through
 * MetadataUtil.GetTypeInfoForMetadataType. When that fails they return an empty array or null,
 * except GetShortName, which throws. Type infos found along the way are turned back into class
 * types with ToClassType. Method lists are filtered by binding flags first and then, optionally,
 * by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Metadata;
using Mono.Debugging.Utils;

namespace Mono.Debugging.Tools.Impl
{
  public class MetadataTools : IMetadataTools<IMetadataType, IMetadataMethod, IMetadataField, IMetadataProperty, IMetadataEvent>
  {
    public IEqualityComparer<IMetadataType> TypeComparer => MetadataTypeComparer.Instance;

    [NotNull]
    public IMetadataMethod[] GetMethods(IMetadataType type, BindingFlags flags = BindingFlags.Default)
    {
      var typeInfo = MetadataUtil.GetTypeInfoForMetadataType(type);
      if(typeInfo == null)
        return new IMetadataMethod[0];

      var methods = typeInfo.GetMethods();
      // Default flags skip filtering and return the type info's own method array. Any other flags
      // keep only the methods whose MatchesFlags accepts them.
      if(flags == BindingFlags.Default)
        return methods;

      return methods.Where(method => method.MatchesFlags(flags)).ToArray();
    }

    [NotNull]
    public IMetadataMethod[] GetMethods(IMetadataType typeInfo, [NotNull] string name, bool caseSensitive = true, BindingFlags flags = BindingFlags.Default)
    {
      // Reuses the flag-filtered list and narrows it by name, leaving the comparison and its case
      // rule to MatchesName.
      return GetMethods(typeInfo, flags)
        .Where(method => method.MatchesName(name, caseSensitive)).ToArray();
    }

    [NotNull]
    public IMetadataType GetDeclaringType(IMetadataMethod method)
    {
      return method.DeclaringType.ToClassType();
    }

    public IMetadataType GetDeclaringType(IMetadataType type)
    {
      // The cast yields null for type infos that are not type members. The method then returns
      // null, the same result as for an unresolved type or one with no declaring type.
      var typeInfo = MetadataUtil.GetTypeInfoForMetadataType(type) as IMetadataTypeMember;
      if(typeInfo == null) return null;

      var declaringType = typeInfo.DeclaringType;
      if(declaringType == null) return null;

      return declaringType.ToClassType();
    }

    public IMetadataType[] GetNestedTypes(IMetadataType type)
    {
      // Null from either the resolve step or GetNestedTypes falls through to the shared empty
      // array, so callers never get null here.
      var nestedTypes = MetadataUtil.GetTypeInfoForMetadataType(type)?
                                    .GetNestedTypes()?.Select(x => x.ToClassType()).ToArray() 
                        ?? EmptyArray<IMetadataType>.Instance;

      return nestedTypes;
    }

    public string GetFullyQualifiedName(IMetadataType type)
    {
      return type.FullName;
    }

    public string GetShortName(IMetadataType type)
    {
      // Unlike the other lookups, an unresolved type is an error here rather than an empty or null
      // result.
      return MetadataUtil.GetTypeInfoForMetadataType(type)?.Name 
             ?? throw new InvalidOperationException(
               $"Failed to get the short name for {type}");
    }

    public bool IsStatic(IMetadataMethod method) => method.IsStatic;

    public bool TypeIsAvailable(string typeName, IMetadataMethod metaMethod)
    {
      // The name is looked up only in the assembly of the method's declaring type. A declaring
      // type with no assembly, a name that is not found, or a type found but not resolved all
      // count as unavailable.
      var typeFromQualifiedName = metaMethod.DeclaringType.Assembly?.GetTypeFromQualifiedName(typeName, true);
      return typeFromQualifiedName != null && typeFromQualifiedName.IsResolved;
    }

    public IMetadataType GetReturnType(IMetadataMethod method)
    {
      return method.Signature.ReturnType;
    }

    public IMetadataType GetBaseType(IMetadataType type)
    {
      return type.GetBaseType();
    }

    public IMetadataField[] GetFields(IMetadataType type)
    {
      return MetadataUtil.GetTypeInfoForMetadataType(type)?.GetFields()
             ?? EmptyArray<IMetadataField>.Instance;
    }

    public IMetadataProperty[] GetProperties(IMetadataType type)
    {
      return MetadataUtil.GetTypeInfoForMetadataType(type)?.GetProperties()
             ?? EmptyArray<IMetadataProperty>.Instance;
    }

    public IMetadataEvent[] GetEvents(IMetadataType type)
    {
      return MetadataUtil.GetTypeInfoForMetadataType(type)?.GetEvents()
             ?? EmptyArray<IMetadataEvent>.Instance;
    }

    public string GetName(IMetadataField field)
    {
      return field.Name;
    }

    public string GetName(IMetadataProperty property)
    {
      return property.Name;
    }

    public string GetName(IMetadataEvent @event)
    {
      return @event.Name;
    }


    public bool IsStatic(IMetadataField field)
    {
      return field.IsStatic;
    }

    public bool IsStatic(IMetadataProperty property)
    {
      // A property's static-ness comes from its getter, or from its setter when it has no getter.
      // A property with neither accessor is rejected.
      var accessor = property.Getter;
      if(accessor == null)
        accessor = property.Setter;
      if(accessor == null)
        throw new ArgumentException($"Invaild property {property}");

      return accessor.IsStatic;
    }

    public bool IsStatic(IMetadataEvent @event)
    {
      // Events follow the same rule: the adder decides, the remover is the fallback, and an event
      // with neither throws.
      var accessor = @event.Adder;
      if(accessor != null)
        return accessor.IsStatic;
      accessor = @event.Remover;
      if(accessor != null)
        return accessor.IsStatic;

      throw new ArgumentException($"Invaild event {@event}");
    }
  }
}
