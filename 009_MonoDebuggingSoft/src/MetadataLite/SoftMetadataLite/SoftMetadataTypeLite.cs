/*
 * Presents a soft-debugger TypeMirror as an IMetadataTypeLite. Members read straight through
 * Mirror, and the types, members and assembly they lead to pass through ToLite, so walking from
 * one type yields more lite objects of the same kind. Two instances are equal when their mirrors
 * belong to the same virtual machine and have the same id, whichever wrapper object holds them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugger.Soft;

namespace Mono.Debugging.Soft.MetadataLite.SoftMetadataLite
{
  /// <summary>A type of the virtual machine, read through its mirror.</summary>
  public sealed class SoftMetadataTypeLite : IMetadataTypeLite
  {
    public SoftMetadataTypeLite([NotNull] TypeMirror type) => Mirror = type;

    [NotNull] public TypeMirror Mirror { get; }

    public string Name => Mirror.Name;

    public string FullName => Mirror.FullName ?? Mirror.Name;

    public string ShortName => Mirror.Name;

    public string Namespace => Mirror.Namespace ?? string.Empty;

    public IMetadataAssemblyLite Assembly => Mirror.Assembly.ToLite();

    /// <summary>The type that declares a nested type (the part of its full name before the last "+").</summary>
    public IMetadataTypeLite DeclaringType
    {
      get
      {
        // Array, pointer and by-ref types get no declaring type here even when the mirror reports
        // nesting; only a nested definition or its constructed form gets one.
        if (!Mirror.IsNested || IsArray || IsPointer || IsByRef)
          return null;
        var fullName = FullName;
        // Generic arguments are cut off before the last '+' is sought, since they can contain '+'
        // themselves: "Outer+Inner`1[[A+B]]" becomes "Outer+Inner`1", then "Outer" is looked up in
        // the same assembly.
        var genericArguments = fullName.IndexOf('[');
        var definitionName = genericArguments < 0 ? fullName : fullName.Substring(0, genericArguments);
        var separator = definitionName.LastIndexOf('+');
        return separator < 0 ? null : Mirror.Assembly.GetType(definitionName.Substring(0, separator), false, false).ToLite();
      }
    }

    public IMetadataTypeLite[] GenericArguments => IsGenericType ? Mirror.GetGenericArguments().Select(x => x.ToLite()).ToArray() : Array.Empty<IMetadataTypeLite>();

    /// <summary>
    /// Counted on the definition, so a constructed type reports the same count as its open form: a
    /// type with two type parameters gives 2 either way, and a non-generic type gives 0.
    /// </summary>
    public int GenericParameterCount => IsGenericType ? Mirror.GetGenericTypeDefinition().GetGenericArguments().Length : 0;

    public bool IsGenericType => Mirror.IsGenericType;

    public bool IsConstructedGenericType => Mirror.IsGenericType && !Mirror.IsGenericTypeDefinition;

    /// <summary>A parameter of a generic definition: the runtime gives it no full name.</summary>
    public bool IsGenericParameter => Mirror.FullName == null;

    /// <summary>
    /// Compared by assembly id against the corlib of the domain this assembly belongs to.
    /// </summary>
    public bool IsCorLibType => Mirror.Assembly.Domain.Corlib.Id == Mirror.Assembly.Id;

    /// <summary>
    /// Primitives count as value types even when the mirror does not flag them as such.
    /// </summary>
    public bool IsValueType => Mirror.IsValueType || Mirror.IsPrimitive;

    public bool IsEnum => Mirror.IsEnum;

    public bool IsInterface => Mirror.IsInterface;

    public bool IsArray => Mirror.IsArray;

    public bool IsPointer => Mirror.IsPointer;

    public bool IsByRef => Mirror.IsByRef;

    public int ArrayRank => IsArray ? Mirror.GetArrayRank() : 0;

    public IMetadataTypeLite ElementType => Mirror.HasElementType ? Mirror.GetElementType().ToLite() : null;

    public IMetadataTypeLite GetBaseType() => Mirror.BaseType.ToLite();

    public IMetadataTypeLite[] GetInterfaces() => Mirror.GetInterfaces().Select(x => x.ToLite()).ToArray();

    /// <summary>
    /// A non-generic type is its own definition, so callers need not check IsGenericType first.
    /// </summary>
    public IMetadataTypeLite GetGenericTypeDefinition() => IsGenericType ? Mirror.GetGenericTypeDefinition().ToLite() : this;

    /// <summary>The soft-debugger protocol cannot instantiate a generic type.</summary>
    public IMetadataTypeLite MakeGenericType(IMetadataTypeLite[] arguments) =>
      throw new NotSupportedException($"The soft debugger cannot instantiate {FullName}");

    public IEnumerable<IMetadataMethodLite> GetMethods() => Mirror.GetMethods().Select(x => x.ToLite());

    public IEnumerable<IMetadataFieldLite> GetFields() => Mirror.GetFields().Select(x => x.ToLite());

    public IEnumerable<IMetadataPropertyLite> GetProperties() => Mirror.GetProperties().Select(x => x.ToLite());

    public bool HasCustomAttribute(string attributeFullName) =>
      Mirror.GetCustomAttributes(false).Any(x => x.Constructor.DeclaringType.FullName == attributeFullName);

    public IMetadataCustomAttributeLite[] CustomAttributes =>
      Mirror.GetCustomAttributes(false).Select(x => (IMetadataCustomAttributeLite)new SoftMetadataCustomAttributeLite(x)).ToArray();

    /// <summary>
    /// Ids are compared only within one virtual machine, since another machine can use the same id;
    /// instances of other IMetadataTypeLite implementations are never equal to this one.
    /// </summary>
    public bool Equals(IMetadataTypeLite other) =>
      other is SoftMetadataTypeLite type && type.Mirror.VirtualMachine == Mirror.VirtualMachine && type.Mirror.Id == Mirror.Id;

    public override bool Equals(object obj) => obj is IMetadataTypeLite other && Equals(other);

    /// <summary>
    /// Hashing on Id alone agrees with Equals: equal instances share an Id, and same-id mirrors of
    /// different machines only collide.
    /// </summary>
    public override int GetHashCode() => Mirror.Id.GetHashCode();

    public override string ToString() => FullName;
  }
}
