/*
 * Abstracts the type, method and parameter queries that overload resolution performs, so the
 * resolution logic can run over whatever representation the four type parameters stand for.
 * Implementations classify types (numeric kinds, arrays, pointers, by-ref, nullable, generic,
 * interfaces), expose inheritance through base types and interfaces, report parameter traits such
 * as params and optional, and substitute type parameters into a candidate's formal parameter
 * types.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Mono.Debugging.Evaluation.OverloadResolution
{
  public interface IDebuggerEntityProperties<TType, TMethod, TParameter, TGenericParameter>
  {
    //General partitioning purposes
    ISet<TType> NewTypeSet();
    ISet<TType> NewTypeSetIgnoreSubstitution();

    //Type info
    bool Equals(TType t1, TType t2);
    /// <summary>
    /// Has the same signature as Equals but is a separate query, so callers can compare types at
    /// the definition level as well as exactly.
    /// </summary>
    bool TypeDefinitionEquals(TType t1, TType t2);
    string GetTypeName(TType type);
    bool IsImplicitlyConvertibleTo(TType from, TType to);
    /// <summary>
    /// The twelve predicates from here on each identify one built-in integer, floating-point,
    /// decimal or char type.
    /// </summary>
    bool IsSByte(TType t);
    bool IsShort(TType t);
    bool IsInt(TType t);
    bool IsLong(TType t);
    bool IsByte(TType t);
    bool IsUShort(TType t);
    bool IsUInt(TType t);
    bool IsULong(TType t);
    bool IsFloat(TType t);
    bool IsDouble(TType t);
    bool IsDecimal(TType t);
    bool IsChar(TType t);
    bool IsGenericMethod(TMethod method);
    TParameter[] GetParameters(TMethod method);
    /// <summary>
    /// The index selects a parameter by its position in the method's parameter list.
    /// </summary>
    TType GetOpenParameterType(TMethod method, int index);
    TGenericParameter[] GetMethodGenericParameters(TMethod method);
    bool IsExplicitImplementation(TMethod method);
    TType GetDeclaringType(TMethod method);
    bool IsParams(TParameter parameter);
    bool IsOptional(TParameter parameter);
    string GetParameterName(TParameter parameter);
    TType GetParameterType(TParameter parameter);
    /// <summary>
    /// Takes only the candidate, while the next method also receives method type arguments, so the
    /// two differ in which type parameters they can replace.
    /// </summary>
    TType SubstituteClassTypeParameters(ResolutionMethodInfo<TType, TMethod> candidate, TType formalParameterType);
    TType SubstituteAllTypeParameters(ResolutionMethodInfo<TType, TMethod> candidate, TType formalParameterType, TType[] methodTypeArgs);
    bool IsArrayType(TType type);
    TType GetArrayElementType(TType arrayType);
    int GetArrayRank(TType arrayType);
    bool IsArrayGenericInterface(TType type);
    bool IsTypeParameter(TType type);
    /// <summary>
    /// Unlike IsTypeParameter, this one receives the method, so it can tell whether the type
    /// parameter belongs to that particular method.
    /// </summary>
    bool IsMethodTypeParameter(TType type, TMethod method);
    bool IsPointerType(TType type);
    TType GetPointerElementType(TType pointerType);
    bool IsByRefType(TType type);
    TType GetByRefElementType(TType refType);
    bool IsConstructedType(TType type);
    TType[] GetConstructedTypeArguments(TType constructedType);
    bool IsNullable(TType type);
    TType GetUnderlyingNullableType(TType type);
    bool IsReferenceType(TType type);

    /// <summary>
    /// Something like the following code
    ///
    /// void Foo<T>(T a);
    /// void Foo<T, U>(U x);
    ///
    /// Does not overload resolve on Foo(null) because 
    /// overload resolution would resolve to the first method as the 
    /// most derived type.
    ///
    /// With the following method it would do so.
    /// GetTypeParameterIndex(T, Foo<T>(T a)) -> 0
    /// GetTypeParameterIndex(U, Foo<T, U>(U x)) -> 1
    /// </summary>
    uint GetMethodTypeParameterIndex(TType type, TMethod method);

    bool IsInterface(TType type);
    TType GetBaseType(TType type);
    ICollection<TType> GetInterfaces(TType type);
    TGenericParameter[] GetTypeGenericParameters(TType type);
    /// <summary>
    /// Variance is asked per generic parameter, as returned by GetTypeGenericParameters.
    /// </summary>
    bool IsCovariant(TGenericParameter genericParameter);
    bool IsContravariant(TGenericParameter genericParameter);
    /// <summary>
    /// Kept apart from IsImplicitlyConvertibleTo, so numeric conversions can be queried on their
    /// own.
    /// </summary>
    bool IsNumericConvertible(TType from, TType to);
  }
}
