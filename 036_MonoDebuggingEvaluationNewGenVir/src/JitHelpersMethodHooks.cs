/*
 * Implements JitHelpers casts inside the interpreter. Object casts defer to the Unsafe.As hook,
 * and a reference-to-pointer cast passes the address through unchanged. The two enum casts convert
 * a primitive enum value to an int or a long. Each enum cast accepts only matching widths:
 * non-64-bit underlying types for the int cast and long or ulong for the long cast. Any other
 * input throws NotImplementedException.
 */
using System;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;
using JetBrains.Metadata.Utils;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
  public partial class ILCodeInterpreter
  {
    private partial class MethodHooks
    {
      public class JitHelpersMethodHooks
      {
        public static IInterpreterStackValue JitHelpers_UnsafeCast__Object(
          MethodInstantiation mInstan,
          IInterpreterStackValue o)
        {
          return UnsafeMethodHooks.Unsafe_As__Object(mInstan, o);
        }

        /// <summary>
        /// The address stack value already serves as the pointer, so it is returned unchanged.
        /// </summary>
        public static IInterpreterStackValue JitHelpers_UnsafeCastToStackPointer__TRef(MethodInstantiation m,
          AddressStackValue addressStackValue)
        {
          return addressStackValue;
        }

        /// <summary>
        /// Converts an enum with a non-64-bit underlying type to int through Conv to I4; for
        /// example, a byte-backed value of 200 becomes int 200. An enum backed by long or ulong is
        /// rejected exactly like a non-enum.
        /// </summary>
        public static IInterpreterStackValue JitHelpers_UnsafeEnumCast__T(MethodHooks hooks, MethodInstantiation m,
          IInterpreterStackValue t)
        {
          // A non-primitive argument fails with InvalidOperationException before any enum check
          // takes place.
          var primitiveStackValue = t as PrimitiveStackValue ?? throw new InvalidOperationException("Primitive value was expected");
          var isEnum = primitiveStackValue.Type.IsEnum();
          if (isEnum)
          {
            var typeCode = (t.Type.GetUnderlyingEnumType()).ToElementType();

            if (
              typeCode == ElementType.I8 ||
              typeCode == ElementType.U8
            )
              isEnum = false;
          }

          if (!isEnum)
            throw new NotImplementedException();

          return new PrimitiveStackValue(ClrArithmetic.Instance.Conv(primitiveStackValue.Value, ElementType.I4),
            hooks.Interpreter.KnownTypesProvider.GetKnownType(ElementType.I4));
        }

        /// <summary>
        /// This is the long counterpart: only enums backed by long or ulong are converted, through
        /// Conv to I8, and every other input falls through to NotImplementedException.
        /// </summary>
        public static IInterpreterStackValue JitHelpers_UnsafeEnumCastLong__T(MethodHooks hooks, MethodInstantiation m,
          IInterpreterStackValue t)
        {
          var primitiveStackValue = t as PrimitiveStackValue ?? throw new InvalidOperationException("Primitive value was expected");
          if (primitiveStackValue.Type.IsEnum())
          {
            var typeCode = (t.Type.GetUnderlyingEnumType()).ToElementType();

            if (
              typeCode == ElementType.U8 ||
              typeCode == ElementType.I8
            )
            {
              return new PrimitiveStackValue(ClrArithmetic.Instance.Conv(primitiveStackValue.Value, ElementType.I8),
                hooks.Interpreter.KnownTypesProvider.GetKnownType(ElementType.I8));
            }
          }

          throw new NotImplementedException();
        }
      }
    }
  }
}
