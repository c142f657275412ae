/*
 * Answers overload resolution's questions about types, methods and parameters from the metadata
 * reader's model, matching well-known types by fully qualified name. Implicit convertibility runs
 * a fixed series of checks: it recurses on a nullable's underlying type and on array element
 * types, then walks the base chain and each type's declared interfaces. Type sets pair a
 * name-based hash with either exact equality or generic-definition equality, so a set can merge or
 * keep apart instances of one generic type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution;
using Mono.Debugging.Evaluation.OverloadResolution;

namespace Mono.Debugging.Win32.OverloadResolution
{
  /// <summary>
  /// The overload resolution's questions answered over the metadata of the debuggee's modules: its
  /// types, methods, parameters and generic parameters as the metadata reader gives them.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorDebuggerEntityProperties : DebuggerEntityProperties<IMetadataType, IMetadataMethod, IMetadataParameter, IMetadataTypeParameter>
  {
    /// <summary>
    /// The interfaces a one-dimensional array converts to, matched by name when they carry exactly
    /// one type argument.
    /// </summary>
    private static readonly string[] ourArrayGenericInterfaces =
    {
      "System.Collections.Generic.IList`1", "System.Collections.Generic.ICollection`1", "System.Collections.Generic.IEnumerable`1",
      "System.Collections.Generic.IReadOnlyList`1", "System.Collections.Generic.IReadOnlyCollection`1"
    };

    /// <summary>
    /// Hashes by full name and compares by IsEqualTo. Types that IsEqualTo finds equal must share a
    /// full name, or the set will not find them.
    /// </summary>
    public override ISet<IMetadataType> NewTypeSet() => new HashSet<IMetadataType>(new TypeComparer(Equals, type => type.FullName));

    /// <summary>
    /// For a class type the hash uses the definition's name without arguments, so List&lt;int&gt;
    /// and List&lt;string&gt; land in one bucket, where TypeDefinitionEquals then treats them as
    /// the same.
    /// </summary>
    public override ISet<IMetadataType> NewTypeSetIgnoreSubstitution() =>
      new HashSet<IMetadataType>(new TypeComparer(TypeDefinitionEquals, type => type is IMetadataClassType classType ? classType.Type.FullyQualifiedName : type.FullName));

    public override bool Equals(IMetadataType t1, IMetadataType t2) => t1.IsEqualTo(t2);

    /// <summary>The same type, or instances of the same generic type definition.</summary>
    public override bool TypeDefinitionEquals(IMetadataType t1, IMetadataType t2) =>
      t1 is IMetadataClassType c1 && t2 is IMetadataClassType c2
        ? c1.Type.FullyQualifiedName == c2.Type.FullyQualifiedName && Equals(c1.Type.Assembly?.AssemblyName?.Name, c2.Type.Assembly?.AssemblyName?.Name)
        : Equals(t1, t2);

    public override string GetTypeName(IMetadataType type) => type.FullName;

    /// <summary>
    /// The identity, the implicit numeric conversions, a value type to its nullable, and the
    /// reference and boxing conversions: to a base class, an implemented interface, object; an array
    /// to System.Array and to an array of a base of its reference element type.
    /// </summary>
    public override bool IsImplicitlyConvertibleTo(IMetadataType from, IMetadataType to)
    {
      // Numeric example: int to long passes here. For int to long?, the nullable step below
      // unwraps to long and recurses back into this check.
      if (Equals(from, to) || IsNumericConvertible(from, to))
        return true;
      if (IsNullable(to))
        return IsImplicitlyConvertibleTo(from, GetUnderlyingNullableType(to));
      // Pointers and by-refs convert only to an identical type, which the first check has already
      // handled.
      if (IsPointerType(from) || IsByRefType(from) || IsPointerType(to) || IsByRefType(to))
        return false;
      // Every remaining type, value types included, converts to object.
      if (to is IMetadataClassType { Type.FullyQualifiedName: "System.Object" })
        return true;
      if (from is IMetadataArrayType fromArray)
      {
        if (to is IMetadataClassType { Type.FullyQualifiedName: "System.Array" or "System.Collections.IList" or "System.Collections.ICollection" or "System.Collections.IEnumerable" })
          return true;
        // Array covariance needs the same rank and a reference element type that converts. For
        // example, string[] converts to object[], but int[] does not.
        if (to is IMetadataArrayType toArray)
          return fromArray.Rank == toArray.Rank && IsReferenceType(fromArray.ElementType) && IsImplicitlyConvertibleTo(fromArray.ElementType, toArray.ElementType);
        // Any other target needs rank 1 and one of the array interfaces whose argument the element
        // converts to. For example, string[] converts to IEnumerable<object>.
        return fromArray.Rank == 1 && IsArrayGenericInterface(to) && IsImplicitlyConvertibleTo(fromArray.ElementType, GetConstructedTypeArguments(to)[0]);
      }

      // Compares the target with each type on the base chain and with the interfaces that type
      // lists. Variance is not applied here.
      return SelfAndBaseTypes(from).Any(type => Equals(type, to) || GetInterfaces(type).Any(@interface => Equals(@interface, to)));
    }

    private IEnumerable<IMetadataType> SelfAndBaseTypes(IMetadataType type)
    {
      // Stops at the first null base type.
      for (var current = type; current != null; current = GetBaseType(current))
        yield return current;
    }

    /// <summary>
    /// Only class types match. Because the definition name is compared, System.Nullable`1 matches
    /// every instantiation.
    /// </summary>
    private static bool Is(IMetadataType type, string fullName) => type is IMetadataClassType classType && classType.Type.FullyQualifiedName == fullName;

    public override bool IsSByte(IMetadataType t) => Is(t, "System.SByte");
    public override bool IsShort(IMetadataType t) => Is(t, "System.Int16");
    public override bool IsInt(IMetadataType t) => Is(t, "System.Int32");
    public override bool IsLong(IMetadataType t) => Is(t, "System.Int64");
    public override bool IsByte(IMetadataType t) => Is(t, "System.Byte");
    public override bool IsUShort(IMetadataType t) => Is(t, "System.UInt16");
    public override bool IsUInt(IMetadataType t) => Is(t, "System.UInt32");
    public override bool IsULong(IMetadataType t) => Is(t, "System.UInt64");
    public override bool IsFloat(IMetadataType t) => Is(t, "System.Single");
    public override bool IsDouble(IMetadataType t) => Is(t, "System.Double");
    public override bool IsDecimal(IMetadataType t) => Is(t, "System.Decimal");
    public override bool IsChar(IMetadataType t) => Is(t, "System.Char");

    /// <summary>
    /// A method counts as generic only for type parameters of its own, so a plain method of a
    /// generic type does not.
    /// </summary>
    public override bool IsGenericMethod(IMetadataMethod method) => method.TypeParameters.Length > 0;

    public override IMetadataParameter[] GetParameters(IMetadataMethod method) => method.Parameters;

    /// <summary>
    /// The declared type, with generic parameters left unsubstituted.
    /// </summary>
    public override IMetadataType GetOpenParameterType(IMetadataMethod method, int index) => method.Parameters[index].Type;

    public override IMetadataTypeParameter[] GetMethodGenericParameters(IMetadataMethod method) => method.TypeParameters;

    /// <summary>A private virtual method named after the interface it implements (<c>IFoo.Bar</c>).</summary>
    public override bool IsExplicitImplementation(IMetadataMethod method) => method.IsPrivate && method.IsVirtual && method.Name.Contains('.');

    public override IMetadataType GetDeclaringType(IMetadataMethod method) => method.DeclaringType.ToClassType();

    public override bool IsParams(IMetadataParameter parameter) => parameter.IsParamArray;

    /// <summary>
    /// A parameter with a default value counts as optional even when it is not flagged optional.
    /// </summary>
    public override bool IsOptional(IMetadataParameter parameter) => parameter.IsOptional || parameter.HasDefaultValue;

    public override string GetParameterName(IMetadataParameter parameter) => parameter.Name;

    public override IMetadataType GetParameterType(IMetadataParameter parameter) => parameter.Type;

    /// <summary>The parameter's type with the generic parameters of the candidate's type replaced by the arguments of its owner type.</summary>
    public override IMetadataType SubstituteClassTypeParameters(ResolutionMethodInfo<IMetadataType, IMetadataMethod> candidate, IMetadataType formalParameterType) =>
      candidate.OwnerType is IMetadataClassType owner
        ? formalParameterType.SubstituteGenericArguments(MetadataUtil.GetSubstitutionDictionary(owner))
        : formalParameterType;

    /// <summary>As <see cref="SubstituteClassTypeParameters"/>, and the method's own generic parameters replaced by the call's type arguments.</summary>
    public override IMetadataType SubstituteAllTypeParameters(ResolutionMethodInfo<IMetadataType, IMetadataMethod> candidate, IMetadataType formalParameterType,
      IMetadataType[] methodTypeArgs)
    {
      // Starts from the owner's class substitution, or from an empty map for a non-class owner,
      // then adds or overwrites the method's own parameters.
      var substitution = candidate.OwnerType is IMetadataClassType owner
        ? MetadataUtil.GetSubstitutionDictionary(owner)
        : new Dictionary<IMetadataTypeParameter, IMetadataType>();
      var parameters = candidate.Method.TypeParameters;
      // Pairs parameters and arguments by index up to the shorter list. For example, two type
      // parameters with one argument leave the second parameter unsubstituted.
      for (var i = 0; i < parameters.Length && i < methodTypeArgs.Length; i++)
        substitution[parameters[i]] = methodTypeArgs[i];
      return formalParameterType.SubstituteGenericArguments(substitution);
    }

    public override bool IsArrayType(IMetadataType type) => type is IMetadataArrayType;

    public override IMetadataType GetArrayElementType(IMetadataType arrayType) => ((IMetadataArrayType)arrayType).ElementType;

    public override int GetArrayRank(IMetadataType arrayType) => (int)((IMetadataArrayType)arrayType).Rank;

    /// <summary>One of the generic collection interfaces a one-dimensional array implements (<c>IList&lt;T&gt;</c>, ...).</summary>
    public override bool IsArrayGenericInterface(IMetadataType type) =>
      type is IMetadataClassType { Arguments.Length: 1 } classType && ourArrayGenericInterfaces.Contains(classType.Type.FullyQualifiedName);

    public override bool IsTypeParameter(IMetadataType type) => type is IMetadataTypeParameterReferenceType;

    /// <summary>
    /// A method type parameter is recognised by having a method owner and an index below this
    /// method's parameter count.
    /// </summary>
    public override bool IsMethodTypeParameter(IMetadataType type, IMetadataMethod method) =>
      type is IMetadataTypeParameterReferenceType { TypeParameter.MethodOwner: not null } parameter && parameter.TypeParameter.Index < method.TypeParameters.Length;

    public override bool IsPointerType(IMetadataType type) => type is IMetadataPointerType;

    public override IMetadataType GetPointerElementType(IMetadataType pointerType) => ((IMetadataPointerType)pointerType).Type;

    public override bool IsByRefType(IMetadataType type) => type is IMetadataReferenceType;

    public override IMetadataType GetByRefElementType(IMetadataType refType) => ((IMetadataReferenceType)refType).Type;

    /// <summary>
    /// A class type counts as constructed only with at least one type argument.
    /// </summary>
    public override bool IsConstructedType(IMetadataType type) => type is IMetadataClassType { Arguments.Length: > 0 };

    public override IMetadataType[] GetConstructedTypeArguments(IMetadataType constructedType) => ((IMetadataClassType)constructedType).Arguments;

    public override bool IsNullable(IMetadataType type) => Is(type, "System.Nullable`1");

    /// <summary>
    /// Expects a type for which IsNullable held, so Arguments has exactly one entry.
    /// </summary>
    public override IMetadataType GetUnderlyingNullableType(IMetadataType type) => ((IMetadataClassType)type).Arguments[0];

    /// <summary>A class, an interface, a delegate or an array; not a value type, a pointer or a generic parameter.</summary>
    public override bool IsReferenceType(IMetadataType type) =>
      type is IMetadataArrayType || type is IMetadataClassType && !type.IsValueType();

    /// <summary>
    /// Casts without a check, so callers must pass a type for which IsMethodTypeParameter held.
    /// </summary>
    public override uint GetMethodTypeParameterIndex(IMetadataType type, IMetadataMethod method) =>
      ((IMetadataTypeParameterReferenceType)type).TypeParameter.Index;

    public override bool IsInterface(IMetadataType type) => type is IMetadataClassType { Type.IsInterface: true };

    public override IMetadataType GetBaseType(IMetadataType type) => type.GetBaseType();

    /// <summary>The interfaces the type declares it implements, with the type's generic arguments.</summary>
    public override ICollection<IMetadataType> GetInterfaces(IMetadataType type) =>
      type is IMetadataClassType classType
        ? classType.Type.Interfaces.Select(x => x.SubstituteGenericArguments(MetadataUtil.GetSubstitutionDictionary(classType))).ToList()
        : Array.Empty<IMetadataType>();

    /// <summary>
    /// Arrays and every other non-class type give an empty list.
    /// </summary>
    public override IMetadataTypeParameter[] GetTypeGenericParameters(IMetadataType type) =>
      type is IMetadataClassType classType ? classType.Type.TypeParameters : Array.Empty<IMetadataTypeParameter>();

    /// <summary>
    /// The variance mask keeps the constraint bits from affecting the test. The same holds for
    /// contravariance.
    /// </summary>
    public override bool IsCovariant(IMetadataTypeParameter genericParameter) =>
      (genericParameter.Attributes & GenericParameterAttributes.VarianceMask) == GenericParameterAttributes.Covariant;

    public override bool IsContravariant(IMetadataTypeParameter genericParameter) =>
      (genericParameter.Attributes & GenericParameterAttributes.VarianceMask) == GenericParameterAttributes.Contravariant;

    /// <summary>
    /// Lets a HashSet use a supplied equality with a name-based hash. Every pair the equality
    /// treats as equal must produce the same key.
    /// </summary>
    private sealed class TypeComparer : IEqualityComparer<IMetadataType>
    {
      private readonly Func<IMetadataType, IMetadataType, bool> myEquals;
      private readonly Func<IMetadataType, string> myKey;

      public TypeComparer(Func<IMetadataType, IMetadataType, bool> equals, Func<IMetadataType, string> key)
      {
        myEquals = equals;
        myKey = key;
      }

      public bool Equals(IMetadataType x, IMetadataType y) => myEquals(x, y);

      /// <summary>
      /// A null key hashes to 0.
      /// </summary>
      public int GetHashCode(IMetadataType obj) => myKey(obj)?.GetHashCode() ?? 0;
    }
  }
}
