/*
 * Wraps a reader type, which may be a class, array, pointer, by-ref or generic parameter, and
 * answers the lite type questions from it. Most answers go through TypeInfo, which exists only for
 * class types, so other kinds get null, empty or false results. Members, the base type and
 * interfaces are read through Substitution, which maps the definition's type parameters to this
 * type's arguments, so a constructed type shows concrete member types. New wrappers are built on
 * every call, and equality goes by name rather than by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.MetadataLite.JetMetadataLite
{
  /// <summary>
  /// The lite view of a type read by the metadata reader. Members of a constructed type have their
  /// generic parameters replaced by the type's arguments.
  /// </summary>
  public sealed class JetMetadataTypeLite : IMetadataTypeLite
  {
    public JetMetadataTypeLite([NotNull] IMetadataType metadataType) => MetadataType = metadataType;

    [NotNull] public IMetadataType MetadataType { get; }

    /// <summary>
    /// Null whenever the reader's type is not a class type; TypeInfo and Substitution both depend
    /// on it.
    /// </summary>
    [CanBeNull] private IMetadataClassType ClassType => MetadataType as IMetadataClassType;

    [CanBeNull] public IMetadataTypeInfo TypeInfo => ClassType?.Type;

    /// <summary>
    /// Empty for non-class types. Otherwise the reader maps each type parameter of the definition
    /// to the matching argument of this type.
    /// </summary>
    internal IDictionary<IMetadataTypeParameter, IMetadataType> Substitution =>
      ClassType == null ? new Dictionary<IMetadataTypeParameter, IMetadataType>() : MetadataUtil.GetSubstitutionDictionary(ClassType);

    public string Name => TypeInfo?.Name ?? MetadataType.PresentableName;
    public string ShortName => Name;
    public string FullName => TypeInfo?.FullyQualifiedName ?? MetadataType.FullName;
    /// <summary>
    /// The namespace is read from the outermost declaring type, so Outer.Inner in namespace N gives
    /// N.
    /// </summary>
    public string Namespace => TypeInfo == null ? string.Empty : GetOutermost(TypeInfo).NamespaceName;

    private static IMetadataTypeInfo GetOutermost(IMetadataTypeInfo typeInfo) =>
      typeInfo.DeclaringType == null ? typeInfo : GetOutermost(typeInfo.DeclaringType);

    public IMetadataAssemblyLite Assembly => TypeInfo?.Assembly is { } assembly ? new JetMetadataAssemblyLite(assembly) : null;

    public IMetadataTypeLite DeclaringType
    {
      get
      {
        var declaring = TypeInfo?.DeclaringType;
        if (declaring == null) return null;
        // A nested type's argument list starts with the arguments of its declaring type, so taking
        // as many as that type has parameters rebuilds it. Example: Outer<int>.Inner<string>,
        // stored with arguments [int, string], gives Outer<int>. When the declaring type is not
        // generic, or the arguments run short, its plain class type is used.
        var arguments = ClassType.Arguments.Take(declaring.TypeParameters.Length).ToArray();
        return new JetMetadataTypeLite(arguments.Length == declaring.TypeParameters.Length && arguments.Length > 0
          ? new MetadataClassType(declaring, arguments)
          : declaring.ToClassType());
      }
    }

    public IMetadataTypeLite[] GenericArguments =>
      ClassType?.Arguments.Select(x => (IMetadataTypeLite)new JetMetadataTypeLite(x)).ToArray() ?? Array.Empty<IMetadataTypeLite>();

    public int GenericParameterCount => TypeInfo?.TypeParameters.Length ?? 0;
    public bool IsGenericType => GenericParameterCount > 0;

    /// <summary>
    /// A type whose arguments are all type parameter references is the open definition itself, so
    /// it does not count as constructed. One concrete argument is enough to make it constructed.
    /// </summary>
    public bool IsConstructedGenericType =>
      IsGenericType && ClassType.Arguments.Length > 0 && !ClassType.Arguments.All(x => x is IMetadataTypeParameterReferenceType);

    public bool IsGenericParameter => MetadataType is IMetadataTypeParameterReferenceType;

    /// <summary>
    /// The core library is recognized as the assembly in which System.Object resolves to a type
    /// defined in that same assembly.
    /// </summary>
    public bool IsCorLibType => TypeInfo?.Assembly is { } assembly &&
                                ReferenceEquals(assembly.GetTypeInfoFromQualifiedName("System.Object", true)?.Assembly, assembly);

    /// <summary>
    /// An enum is recognized by its direct base type being System.Enum.
    /// </summary>
    public bool IsEnum => GetBaseType()?.FullName == "System.Enum";

    public bool IsValueType
    {
      get
      {
        var baseName = TypeInfo?.Base?.Type.FullyQualifiedName;
        // A value type derives directly from System.Enum or System.ValueType. System.Enum itself
        // derives from ValueType and is excluded by name. A type without TypeInfo is never counted
        // as a value type.
        return baseName == "System.Enum" || baseName == "System.ValueType" && FullName != "System.Enum";
      }
    }

    public bool IsInterface => TypeInfo?.IsInterface == true;
    public bool IsArray => MetadataType is IMetadataArrayType;
    public bool IsPointer => MetadataType is IMetadataPointerType;
    public bool IsByRef => MetadataType is IMetadataReferenceType;
    /// <summary>
    /// Zero for anything that is not an array.
    /// </summary>
    public int ArrayRank => (int)((MetadataType as IMetadataArrayType)?.Rank ?? 0);

    public IMetadataTypeLite ElementType => MetadataType switch
    {
      IMetadataArrayType arrayType => new JetMetadataTypeLite(arrayType.ElementType),
      IMetadataPointerType pointerType => new JetMetadataTypeLite(pointerType.Type),
      IMetadataReferenceType referenceType => new JetMetadataTypeLite(referenceType.Type),
      _ => null
    };

    public IMetadataTypeLite GetBaseType()
    {
      // An array without a class type gets its base from the core library, as System.Array.
      if (IsArray) return TypeInfo == null ? JetMetadataToLite.CorLibType(this, "System.Array") : null;
      var baseType = TypeInfo?.Base;
      // The base is rewritten with this type's substitution. Example: class Foo<T> : List<T>, seen
      // as Foo<int>, reports List<int>.
      return baseType == null ? null : new JetMetadataTypeLite(baseType.SubstituteGenericArguments(Substitution));
    }

    public IMetadataTypeLite[] GetInterfaces() =>
      TypeInfo?.Interfaces.Select(x => (IMetadataTypeLite)new JetMetadataTypeLite(x.SubstituteGenericArguments(Substitution))).ToArray()
      ?? Array.Empty<IMetadataTypeLite>();

    /// <summary>
    /// A non-generic or non-class type is its own definition. Otherwise the definition form of the
    /// class type is built.
    /// </summary>
    public IMetadataTypeLite GetGenericTypeDefinition() => TypeInfo == null || !IsGenericType ? this : new JetMetadataTypeLite(TypeInfo.ToClassType());

    /// <summary>
    /// Returns this type unchanged when it is not a class type or no arguments are given. Each
    /// argument must be a JetMetadataTypeLite, because it is cast to reach the reader's type.
    /// </summary>
    public IMetadataTypeLite MakeGenericType(IMetadataTypeLite[] arguments) =>
      TypeInfo == null || arguments.Length == 0
        ? this
        : new JetMetadataTypeLite(new MetadataClassType(TypeInfo, arguments.Select(x => ((JetMetadataTypeLite)x).MetadataType).ToArray()));

    /// <summary>
    /// Members are wrapped with this instance as their owner, so their types are read through its
    /// substitution. A non-class type yields no members.
    /// </summary>
    public IEnumerable<IMetadataMethodLite> GetMethods() =>
      TypeInfo?.GetMethods().Select(x => (IMetadataMethodLite)new JetMetadataMethodLite(x, this)) ?? Array.Empty<IMetadataMethodLite>();

    public IEnumerable<IMetadataFieldLite> GetFields() =>
      TypeInfo?.GetFields().Select(x => (IMetadataFieldLite)new JetMetadataFieldLite(x, this)) ?? Array.Empty<IMetadataFieldLite>();

    public IEnumerable<IMetadataPropertyLite> GetProperties() =>
      TypeInfo?.GetProperties().Select(x => (IMetadataPropertyLite)new JetMetadataPropertyLite(x, this)) ?? Array.Empty<IMetadataPropertyLite>();

    public bool HasCustomAttribute(string attributeFullName) => TypeInfo?.HasCustomAttribute(attributeFullName) == true;

    public IMetadataCustomAttributeLite[] CustomAttributes =>
      TypeInfo?.CustomAttributes.Select(x => x.ToLite()).ToArray() ?? System.Array.Empty<IMetadataCustomAttributeLite>();

    /// <summary>
    /// Types are equal when their full names match and their assembly names are equal. Two types
    /// without an assembly, such as arrays, compare by full name alone, because object.Equals
    /// treats two nulls as equal.
    /// </summary>
    public bool Equals(IMetadataTypeLite other) =>
      other is JetMetadataTypeLite jet && jet.MetadataType.FullName == MetadataType.FullName &&
      Equals(jet.TypeInfo?.Assembly?.AssemblyName, TypeInfo?.Assembly?.AssemblyName);

    public override bool Equals(object obj) => Equals(obj as IMetadataTypeLite);
    /// <summary>
    /// Uses only the full name, which equal types always share, so it agrees with Equals.
    /// </summary>
    public override int GetHashCode() => MetadataType.FullName.GetHashCode();
    public override string ToString() => MetadataType.FullName;
  }
}
