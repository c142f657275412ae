/*
 * Answers System.Type and RuntimeType members from the debuggee's metadata rather than by calling
 * the runtime. Type objects arrive as TypeObjectStackValue wrappers around a metadata type. Each
 * hook reads that metadata for generic construction, enum and value-type checks, names, equality
 * or assignability, and wraps the answer in a stack value typed by the hooked method's return
 * type. The equality and inequality operators share TryEqualsIfNullsExist, which settles null
 * operands before any cast.
 */
using System;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
  public partial class ILCodeInterpreter
  {
    private partial class MethodHooks
    {
      public class SystemTypeMethodHooks
      {
        /// <summary>
        /// Collects the metadata type from each array element and builds the constructed generic
        /// type, e.g. List&lt;&gt; with [int] gives List&lt;int&gt;. The result reuses the
        /// receiver's runtime type. An element that is not a TypeObjectStackValue makes the cast
        /// throw.
        /// </summary>
        public static TypeObjectStackValue RuntimeType_MakeGenericType__RuntimeTypeArray(
          MethodInstantiation m,
          TypeObjectStackValue type,
          SZArrayStackValue arrayStackValue)
        {
          var elements = new IMetadataType[arrayStackValue.Length];
          for (var i = 0; i < arrayStackValue.Length; i++)
          {
            elements[i] = ((TypeObjectStackValue) arrayStackValue.GetElementValue(i)).MetadataTypeValue;
          }

          return new TypeObjectStackValue(type.MetadataTypeValue.MakeGenericType(elements), type.Type);
        }

        public static PrimitiveStackValue Type_IsEnum(MethodInstantiation m, TypeObjectStackValue type)
        {
          var returnType = m.MethodSpecification.Method.ReturnValue.Type.SubstituteGenericArguments(m);
          return new PrimitiveStackValue(type.MetadataTypeValue.IsEnum(), returnType);
        }

        /// <summary>
        /// Only non-generic types are supported, and their FullName is returned; a generic type
        /// throws NotImplementedException.
        /// </summary>
        public static StringStackValue Type_ToString(MethodInstantiation m, TypeObjectStackValue type)
        {
          var returnType = m.MethodSpecification.Method.ReturnValue.Type;
          Assertion.Assert(returnType.IsString(), "returnType.IsString()");
          if (!type.MetadataTypeValue.IsGenericType())
          {
            return new StringStackValue(type.MetadataTypeValue.FullName, returnType);
          }

          throw new NotImplementedException();
        }

        public static StringStackValue Type_FullName(MethodInstantiation m, TypeObjectStackValue typeObjectStackValue)
        {
          var returnType = m.MethodSpecification.Method.ReturnValue.Type;
          return new StringStackValue(typeObjectStackValue.MetadataTypeValue.FullName, returnType);
        }

        public static PrimitiveStackValue Type_Get_ValueType(MethodInstantiation m, TypeObjectStackValue typeObjectStackValue)
        {
          var returnType = m.MethodSpecification.Method.ReturnValue.Type;
          return new PrimitiveStackValue(typeObjectStackValue.MetadataTypeValue.IsValueType(), returnType);
        }

        /// <summary>
        /// This is a three-state null check. It returns true when both operands are NullStackValue
        /// and false when exactly one is. It returns null when neither is, and the caller must then
        /// compare the actual types.
        /// </summary>
        private static bool? TryEqualsIfNullsExist(
          IInterpreterStackValue left,
          IInterpreterStackValue right)
        {
          if (left is NullStackValue)
          {
            if (right is NullStackValue)
              return true;
            return false;
          }

          if (right is NullStackValue)
            return false;
          return null;
        }

        public static PrimitiveStackValue Type_Op_Equality__Type__Type(MethodInstantiation mi,
          IInterpreterStackValue left, IInterpreterStackValue right)
        {
          var returnType = mi.MethodSpecification.Method.ReturnValue.Type
            .SubstituteGenericArguments(mi);
          Assertion.Assert(returnType.IsBool(), "returnType.IsBool()");
          var result = TryEqualsIfNullsExist(left, right);
          if (result.HasValue)
            return new PrimitiveStackValue(result.GetValueOrDefault(), returnType);
          // Both operands are non-null here; a value that is not a type object makes the cast
          // throw InvalidCastException.
          var typeObjectStackValue1 = (TypeObjectStackValue) left;
          var typeObjectStackValue2 = (TypeObjectStackValue) right;
          return new PrimitiveStackValue(
            typeObjectStackValue1.MetadataTypeValue.IsEqualTo(typeObjectStackValue2.MetadataTypeValue), returnType);
        }

        public static PrimitiveStackValue Type_Op_Inequality__Type__Type(MethodInstantiation mi,
          IInterpreterStackValue left, IInterpreterStackValue right)
        {
          var returnType = mi.MethodSpecification.Method.ReturnValue.Type
            .SubstituteGenericArguments(mi);
          Assertion.Assert(returnType.IsBool(), "returnType.IsBool()");
          var result = TryEqualsIfNullsExist(left, right);
          // Negates the null-only outcome, so two nulls give false and exactly one null gives
          // true.
          if (result.HasValue)
            return new PrimitiveStackValue(!result.GetValueOrDefault(), returnType);
          var typeObjectStackValue1 = (TypeObjectStackValue) left;
          var typeObjectStackValue2 = (TypeObjectStackValue) right;
          return new PrimitiveStackValue(
            !typeObjectStackValue1.MetadataTypeValue.IsEqualTo(typeObjectStackValue2.MetadataTypeValue), returnType);
        }

        /// <summary>
        /// Asks whether right's type can be stored in left's type by testing whether right is an
        /// instance of left, so the arguments reach IsInstanceOf in swapped order. A type parameter
        /// reference on either side throws NotImplementedException.
        /// </summary>
        public static bool IsAssignableFrom(IMetadataType left, IMetadataType right)
        {
          return left is IMetadataTypeParameterReferenceType || right is IMetadataTypeParameterReferenceType
            ? throw new NotImplementedException()
            : IsInstanceOf(right, left);
        }

        public static PrimitiveStackValue Type_IsAssignableFrom__Type(
          MethodInstantiation m,
          TypeObjectStackValue left,
          TypeObjectStackValue right)
        {
          return new PrimitiveStackValue(IsAssignableFrom(left.MetadataTypeValue, right.MetadataTypeValue),
            m.MethodSpecification.Method.ReturnValue.Type.SubstituteGenericArguments(m));
        }

        public static PrimitiveStackValue RuntimeType_IsGenericType(
          MethodInstantiation m,
          TypeObjectStackValue type)
        {
          return new PrimitiveStackValue(type.MetadataTypeValue.IsGenericType(),
            m.MethodSpecification.Method.ReturnValue.Type.SubstituteGenericArguments(m));
        }
      }
    }
  }
}
