/*
 * Declares the abstract queries that a debugger backend implements so overload resolution can
 * inspect types, methods, parameters and generic parameters without knowing the backend's own
 * model. The only member with a body is IsNumericConvertible. It is built entirely from the
 * abstract Is… type predicates, so its answers depend on how a subclass implements them.
 */
using System.Collections.Generic;

namespace Mono.Debugging.Evaluation.OverloadResolution
{
	/// <summary>
	/// The four type parameters are the backend's own representations; every member works on them
	/// only through abstract calls.
	/// </summary>
	public abstract class DebuggerEntityProperties<TType, TMethod, TParameter, TGenericParameter> : IDebuggerEntityProperties<TType, TMethod, TParameter, TGenericParameter>
	{
		#region Unique things between DnEx version

		/// <summary>
		/// Returns a fresh type set whose membership rule is up to the subclass; the second factory
		/// is the variant named as ignoring substitution.
		/// </summary>
		public abstract ISet<TType> NewTypeSet();
		public abstract ISet<TType> NewTypeSetIgnoreSubstitution();
		
		/// <summary>
		/// This two-argument Equals is separate from the inherited object.Equals(object) and
		/// compares two backend types.
		/// </summary>
		public abstract bool Equals(TType t1, TType t2);
		public abstract bool TypeDefinitionEquals(TType t1, TType t2);

		public abstract string GetTypeName(TType type);
		
		#endregion
		
		/// <summary>See the C# spec: Section 6.1 Standard Implicit Conversions</summary>
		public abstract bool IsImplicitlyConvertibleTo(TType from, TType to);

#region Do not use. Just override IsImplicitlyConvertibleTo
		/// <remarks>Do not use this method! Just override <see cref="IsImplicitlyConvertibleTo" /></remarks>
		public bool IsNumericConvertible(TType from, TType to)
		{
			// The else-if chain means only the first predicate that matches from picks a branch.
			// If several predicates could accept one type, the earliest listed wins. Example: from
			// int, to long takes the IsInt branch, IsLong(to) holds, so the result is true; from
			// int to uint finds no match and falls through to false.
			if (IsSByte(from))
			{
				if (IsShort(to) || IsInt(to) || IsLong(to) ||
					IsFloat(to) || IsDouble(to) || IsDecimal(to))
					return true;
			}
			else if (IsByte(from))
			{
				// byte widens to both signed and unsigned targets, unlike sbyte, which has no
				// unsigned targets in its list.
				if (IsShort(to) || IsUShort(to) || IsInt(to) || IsUInt(to) ||
					IsLong(to) || IsULong(to) || IsFloat(to) || IsDouble(to) || IsDecimal(to))
					return true;
			}
			else if (IsShort(from))
			{
				if (IsInt(to) || IsLong(to) || IsFloat(to) || IsDouble(to) || IsDecimal(to))
					return true;
			}
			else if (IsUShort(from))
			{
				if (IsInt(to) || IsUInt(to) || IsLong(to) || IsULong(to) ||
					IsFloat(to) || IsDouble(to) || IsDecimal(to))
					return true;
			}
			else if (IsInt(from))
			{
				if (IsLong(to) || IsFloat(to) || IsDouble(to) || IsDecimal(to))
					return true;
			}
			else if (IsUInt(from))
			{
				if (IsLong(to) || IsULong(to) || IsFloat(to) || IsDouble(to) || IsDecimal(to))
					return true;
			}
			else if (IsLong(from))
			{
				if (IsFloat(to) || IsDouble(to) || IsDecimal(to))
					return true;
			}
			else if (IsULong(from))
			{
				if (IsFloat(to) || IsDouble(to) || IsDecimal(to))
					return true;
			}
			else if (IsChar(from))
			{
				// char widens to ushort and every wider integer, but not to short or byte.
				if (IsUShort(to) || IsInt(to) || IsUInt(to) || IsLong(to) ||
					IsULong(to) || IsFloat(to) || IsDouble(to) || IsDecimal(to))
					return true;
			}
			else if (IsFloat(from))
			{
				// float widens only to double; decimal is not in this list.
				if (IsDouble(to))
					return true;
			}

			// Reached when from is not one of the listed types (double, decimal, bool, etc.) or
			// when to is not in its list. Identity is not covered, so int to int returns false
			// here.
			return false;
		}
#endregion

		public abstract bool IsSByte(TType t);
		public abstract bool IsShort(TType t);
		public abstract bool IsInt(TType t);
		public abstract bool IsLong(TType t);
		public abstract bool IsByte(TType t);
		public abstract bool IsUShort(TType t);
		public abstract bool IsUInt(TType t);
		public abstract bool IsULong(TType t);
		public abstract bool IsFloat(TType t);
		public abstract bool IsDouble(TType t);
		public abstract bool IsDecimal(TType t);
		public abstract bool IsChar(TType t);
		public abstract bool IsGenericMethod(TMethod method);
		public abstract TParameter[] GetParameters(TMethod method);
		/// <summary>
		/// Unlike GetParameterType, this takes the method and a position, so the result can still
		/// contain the method's type parameters before substitution.
		/// </summary>
		public abstract TType GetOpenParameterType(TMethod method, int index);
		public abstract TGenericParameter[] GetMethodGenericParameters(TMethod method);
		public abstract bool IsExplicitImplementation(TMethod method);
		public abstract TType GetDeclaringType(TMethod method);
		public abstract bool IsParams(TParameter parameter);
		public abstract bool IsOptional(TParameter parameter);
		public abstract string GetParameterName(TParameter parameter);
		public abstract TType GetParameterType(TParameter parameter);
		public abstract TType SubstituteClassTypeParameters(ResolutionMethodInfo<TType, TMethod> candidate, TType formalParameterType);
		/// <summary>
		/// Also substitutes the method's own type parameters from methodTypeArgs, while
		/// SubstituteClassTypeParameters replaces only those of the declaring class.
		/// </summary>
		public abstract TType SubstituteAllTypeParameters(ResolutionMethodInfo<TType, TMethod> candidate, TType formalParameterType, TType[] methodTypeArgs);
		public abstract bool IsArrayType(TType type);
		public abstract TType GetArrayElementType(TType arrayType);
		public abstract int GetArrayRank(TType arrayType);
		public abstract bool IsArrayGenericInterface(TType type);
		public abstract bool IsTypeParameter(TType type);
		public abstract bool IsMethodTypeParameter(TType type, TMethod method);
		public abstract bool IsPointerType(TType type);
		public abstract TType GetPointerElementType(TType pointerType);
		public abstract bool IsByRefType(TType type);
		public abstract TType GetByRefElementType(TType refType);
		public abstract bool IsConstructedType(TType type);
		public abstract TType[] GetConstructedTypeArguments(TType constructedType);
		public abstract bool IsNullable(TType type);
		public abstract TType GetUnderlyingNullableType(TType type);
		public abstract bool IsReferenceType(TType type);
		public abstract uint GetMethodTypeParameterIndex(TType type, TMethod method);
		public abstract bool IsInterface(TType type);
		public abstract TType GetBaseType(TType type);
		public abstract ICollection<TType> GetInterfaces(TType type);
		public abstract TGenericParameter[] GetTypeGenericParameters(TType type);
		public abstract bool IsCovariant(TGenericParameter genericParameter);
		public abstract bool IsContravariant(TGenericParameter genericParameter);
	}
}
