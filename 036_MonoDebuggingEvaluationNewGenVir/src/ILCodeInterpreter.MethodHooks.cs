/*
 * Stands in for a few runtime methods while IL is interpreted inside the debugger, working on
 * interpreter stack values instead of real objects. An interlocked compare-exchange hook reads a
 * value through an address and writes only on a match. An activator hook builds an object of the
 * generic argument type and runs its parameterless constructor through the interpreter. The array
 * hooks cover element access on multi-dimensional arrays, plus bounds, length, rank, reverse,
 * sort, copy and clear on single-dimension arrays. Several hooks share the owning hooks object's
 * interpreter context and lifetime, and they poll that lifetime in each loop so evaluation can be
 * cancelled.
 */
using System;
using System.Linq;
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
      #region major.arraypos

      public partial class InterlockedMethodHooks
      {
        /// <summary>
        /// Returns the value held at the address before any write, matching compare-exchange
        /// semantics. A null comparand skips the comparison and writes unconditionally.
        /// </summary>
        private static IInterpreterStackValue CompareExchange(MethodInstantiation m,
          AddressStackValue location, IInterpreterStackValue value,
          IInterpreterStackValue comparand)
        {
          // The first parameter is a by-ref location, so its type is made concrete through the
          // generic arguments and unwrapped to the pointed-to type. That type tells Dereference
          // how to read the slot.
          var dataType = m.MethodSpecification.Method.Parameters[0].Type
            .SubstituteGenericArguments(m).UnwrapFromReferenceAndPointer();
          var currentValue = location.Dereference(dataType);
          if (comparand == null || currentValue.IsEquals(comparand))
          {
            // Writes happen only after the current value has been read, so the returned value is
            // the old one even when the exchange succeeds.
            location.SetByRef(value);
          }

          return currentValue;
        }
      }

      public static class ActivatorMethodHooks
      {
        /// <summary>
        /// Creates an instance of the first generic argument by running its constructor in a nested
        /// interpreter. The same stack value is passed as the constructor's receiver and returned
        /// afterwards, so it carries whatever the constructor stored.
        /// </summary>
        public static IInterpreterStackValue CreateInstance(MethodHooks methodHooks, MethodInstantiation methodInstantiation)
        {
          var type = (IMetadataClassType)methodInstantiation.GenericArguments[0];
          // Picks the first constructor with zero parameters. First throws
          // InvalidOperationException when the type declares none.
          var constructor = type.Type.GetMethods().First(x =>
            x.Name == ".ctor" && x.Parameters.Any() == false);

          // Allocates the object value before the constructor runs, because the constructor needs
          // it as its receiver argument.
          var value = new ObjectStackValue(type, false);
          // Passes the outer interpreter's static members, lifetime, diagnostics and recursion
          // level, so the constructor shares static state, cancellation and depth tracking with
          // the caller.
          ExecuteMethodViaInterpreter(
            new MethodInstantiation(new MethodSpecification(constructor, type, null)), new IInterpreterStackValue[] { value }, methodHooks.myInterpreterContext,
            methodHooks.Interpreter.myStaticMembersHolder, methodHooks.Interpreter.myLifetime,
            methodHooks.Interpreter.myDiagnostics, methodHooks.Interpreter.myCurrentRecursionLevel);
          return value;
        }
      }

      public partial class ArrayMethodsHooks
      {
        public static IInterpreterStackValue MultiDimArray_Get(MultiDimArray arrayStackValue,
          PrimitiveStackValue[] indices)
        {
          // Each index stack value is read as an int, so a call with indices (1, 2) reads the
          // element at [1, 2].
          var ind = indices.Select(x => x.GetPrimitiveValue<int>()).ToArray();
          return arrayStackValue.GetElement(ind);
        }

        public static IInterpreterStackValue MultiDimArray_Set(MethodHooks methodHooks,
          MultiDimArray arrayStackValue, PrimitiveStackValue[] indices, IInterpreterStackValue newValue)
        {
          var ind = indices.Select(x => x.GetPrimitiveValue<int>()).ToArray();
          arrayStackValue.SetElement(ind, newValue);

          // Records the array as changed so the owning hooks object can tell it was mutated during
          // evaluation. The null return stands for the void result.
          methodHooks.myMutatedValues.Add(arrayStackValue);
          return null;
        }

        /// <summary>
        /// Handles only dimension 0 of a single-dimension array, whose lower bound is 0. Any other
        /// input throws NotImplementedException.
        /// </summary>
        public static PrimitiveStackValue Array_GetLowerBound(MethodInstantiation mi,
          IInterpreterStackValue obj, PrimitiveStackValue dimension)
        {
          var returnValueType = mi.MethodSpecification.Method.ReturnValue.Type
            .SubstituteGenericArguments(mi);
          Assertion.Assert(returnValueType.IsInt(), "returnValueType.IsInt()");

          if (!(obj is SZArrayStackValue) || !dimension.Value.Equals(0))
          {
            throw new NotImplementedException();
          }

          return new PrimitiveStackValue(0, returnValueType);
        }

        public static PrimitiveStackValue Array_GetLength(MethodInstantiation mi,
          IInterpreterStackValue obj)
        {
          var returnValueType = mi.MethodSpecification.Method.ReturnValue.Type
            .SubstituteGenericArguments(mi);
          // The cast result is used below only after the type test confirms it is not null.
          var array = obj as SZArrayStackValue;
          if (!(obj is SZArrayStackValue))
          {
            throw new NotImplementedException();
          }

          Assertion.Assert(returnValueType.IsInt(), "returnValueType.IsInt()");
          // Length is unsigned on the array value and is narrowed to int to match the asserted int
          // return type.
          return new PrimitiveStackValue((int)array.Length, returnValueType);
        }

        /// <summary>
        /// Returns the length as a native unsigned integer wrapped in an address-backed value,
        /// since the return type must be ElementType.U rather than a plain int.
        /// </summary>
        public static AddressStackValue Array_GetNativeLength(MethodHooks hooks, MethodInstantiation mi,
          IInterpreterStackValue obj)
        {
          var returnValueType = mi.MethodSpecification.Method.ReturnValue.Type
            .SubstituteGenericArguments(mi);
          var array = obj as SZArrayStackValue;
          if (array == null)
          {
            throw new NotImplementedException();
          }

          Assertion.Assert(returnValueType.ToElementType() == ElementType.U, "returnValueType.ToElementType() == ElementType.U");
          uint length = array.Length;
          return AddressStackValue.CreateValueWithAddress(returnValueType, hooks.myInterpreterContext, length);
        }

        public static PrimitiveStackValue Array_GetLength__Int(MethodInstantiation mi,
          IInterpreterStackValue obj, PrimitiveStackValue dimension)
        {
          var returnValueType = mi.MethodSpecification.Method.ReturnValue.Type
            .SubstituteGenericArguments(mi);
          Assertion.Assert(returnValueType.IsInt(), "returnValueType.IsInt()");

          var array = obj as SZArrayStackValue;
          // A single-dimension array has only dimension 0. Any other dimension, or a non-SZ array,
          // throws NotImplementedException.
          if (!(obj is SZArrayStackValue) || (int)dimension.Value != 0)
          {
            throw new NotImplementedException();
          }

          return new PrimitiveStackValue((int)array.Length, returnValueType);
        }

        public static PrimitiveStackValue Array_GetRank(MethodInstantiation mi,
          IInterpreterStackValue obj)
        {
          var returnValueType = mi.MethodSpecification.Method.ReturnValue.Type
            .SubstituteGenericArguments(mi);

          // The rank is reported as 1 because only single-dimension arrays get past this check.
          if (!(obj is SZArrayStackValue))
          {
            throw new NotImplementedException();
          }

          Assertion.Assert(returnValueType.IsInt(), "returnValueType.IsInt()");
          return new PrimitiveStackValue(1, returnValueType);
        }

        /// <summary>
        /// Reverses len elements in place starting at index, by swapping pairs that move inward
        /// from both ends. It returns false without touching the array when the input is not an SZ
        /// array of integral, char or floating-point elements.
        /// </summary>
        public static PrimitiveStackValue Array_TrySZReverse(MethodHooks hooks,
          MethodInstantiation mi, IInterpreterStackValue obj, PrimitiveStackValue index,
          PrimitiveStackValue length)
        {
          var returnValueType = mi.MethodSpecification.Method.ReturnValue.Type
            .SubstituteGenericArguments(mi);
          Assertion.Assert(returnValueType.IsBool(), "returnValueType.IsBool()");

          var array = obj as SZArrayStackValue;
          if (array == null || !array.ElementType.ToElementType().IsIntegralOrCharOrFloat())
          {
            return new PrimitiveStackValue(false, returnValueType);
          }

          var i = Convert.ToInt32(index.Value);
          var len = Convert.ToInt32(length.Value);

          // Only len/2 swaps are needed. For example, with index 2 and len 5, j=0 swaps 2 with 6
          // and j=1 swaps 3 with 5, while the middle element 4 stays put.
          for (var j = 0; j < len / 2; j++)
          {
            // Checks the evaluation lifetime on each iteration so a cancelled evaluation can stop
            // a long loop.
            ILCodeInterpreterUtils.CheckLifetimeInLoop(j, hooks.Interpreter.myLifetime);
            var ind1 = i + j;
            var ind2 = i - j + len - 1;
            var value = array.GetElementValue(ind1);
            var value2 = array.GetElementValue(ind2);
            array.SetElementValue(ind1, value2);
            array.SetElementValue(ind2, value);
          }

          return new PrimitiveStackValue(true, returnValueType);
        }

        /// <summary>
        /// Sorts primitive keys, and optionally a values array in step with them, by copying both
        /// into real arrays and invoking the matching runtime method on the debugger side. It then
        /// writes the results back into the interpreter arrays. It returns false for non-SZ keys,
        /// for non-primitive key types, or when the values' element type differs from the keys'.
        /// </summary>
        public static IInterpreterStackValue Array_TrySZSort(MethodHooks hooks,
          MethodInstantiation mi, IInterpreterStackValue keys, IInterpreterStackValue values,
          PrimitiveStackValue left, PrimitiveStackValue right)
        {
          var returnValueType = mi.MethodSpecification.Method.ReturnValue.Type
            .SubstituteGenericArguments(mi);

          var keysSzArrayStackValue = keys as SZArrayStackValue;
          if (keysSzArrayStackValue == null)
          {
            return new PrimitiveStackValue(false, returnValueType);
          }

          var elementType = keysSzArrayStackValue.ElementType.ToElementType();
          if (!elementType.IsIntegralOrCharOrFloat())
          {
            return new PrimitiveStackValue(false, returnValueType);
          }

          SZArrayStackValue valuesSzArrayStackValue = null;
          // A null values argument means only the keys are sorted, and valuesSzArrayStackValue
          // stays null.
          if (!(values is NullStackValue))
          {
            if (!(values is SZArrayStackValue))
            {
              throw new NotImplementedException();
            }

            valuesSzArrayStackValue = (SZArrayStackValue)values;
            if (elementType != valuesSzArrayStackValue.ElementType.ToElementType())
            {
              return new PrimitiveStackValue(false, returnValueType);
            }
          }

          // ToPrimitiveArray gives real arrays that reflection can pass to the runtime method,
          // which sorts the range from left to right in place.
          var array = keysSzArrayStackValue.ToPrimitiveArray();
          var valArr = valuesSzArrayStackValue?.ToPrimitiveArray();
          var arrayTrySZSortMethodInfo = MethodHookingUtils.TryGetRuntimeMethod(mi);
          ThrownExceptionStackValue exception;
          var result = MethodHookingUtils.CallMethodOnDebuggerRuntime(mi, (a, v, l, r)
            => (bool)arrayTrySZSortMethodInfo.Invoke(null, new object[] { a, v, l, r }), array, valArr,
            Convert.ToInt32(left.Value), Convert.ToInt32(right.Value), out exception, hooks.myInterpreterContext);
          // An exception raised by the runtime call is returned as the hook's result instead of
          // the bool.
          if (exception != null)
          {
            return exception;
          }

          // Every element is written back, not just the sorted range. Elements outside the range
          // are written with the values they already had.
          for (var j = 0; j < array.Length; j++)
          {
            ILCodeInterpreterUtils.CheckLifetimeInLoop(j, hooks.Interpreter.myLifetime);
            keysSzArrayStackValue.SetElementValue(j, new PrimitiveStackValue(array.GetValue(j),
              keysSzArrayStackValue.ElementType));
          }

          if (valArr != null)
          {
            for (var j = 0; j < valArr.Length; j++)
            {
              ILCodeInterpreterUtils.CheckLifetimeInLoop(j, hooks.Interpreter.myLifetime);
              valuesSzArrayStackValue.SetElementValue(j,
                new PrimitiveStackValue(valArr.GetValue(j), valuesSzArrayStackValue.ElementType));
            }
          }

          return new PrimitiveStackValue(result, returnValueType);
        }

        public static IInterpreterStackValue ArrayCopy__Array_Int_Array_Int_Int_Bool(MethodHooks hooks,
          MethodInstantiation m, SZArrayStackValue sourceArray, PrimitiveStackValue sourceIndex,
          SZArrayStackValue destinationArray, PrimitiveStackValue destinationIndex, PrimitiveStackValue length, PrimitiveStackValue reliable)
        {
          Assertion.Assert(sourceIndex.Type.IsInt(), "sourceIndex.Type.IsInt()");
          Assertion.Assert(destinationIndex.Type.IsInt(), "destinationIndex.Type.IsInt()");
          Assertion.Assert(length.Type.IsInt(), "length.Type.IsInt()");
          // The reliable flag is only checked for an acceptable type. The copy itself uses the
          // source index, destination index and length.
          Assertion.Assert(reliable.Type.IsBool() || reliable.Type.IsInt(), "reliable.Type.IsBool() || reliable.Type.IsInt()");

          var sourceStartIndex = (int)sourceIndex.Value;
          var destStartIndex = (int)destinationIndex.Value;
          var len = (int)length.Value;

          return ArrayCopy(hooks, sourceArray, sourceStartIndex, destinationArray, destStartIndex, len);
        }

        public static IInterpreterStackValue ArrayCopy__Array_Array_Int(MethodHooks hooks,
          MethodInstantiation m, SZArrayStackValue sourceArray,
          SZArrayStackValue destinationArray, PrimitiveStackValue length)
        {
          // This overload copies from index 0 in both arrays.
          return ArrayCopy(hooks, sourceArray, 0, destinationArray, 0, (int)length.Value);
        }

        public static IInterpreterStackValue ArrayCopy__Array_Int_Array_Int_Int(MethodHooks hooks,
          MethodInstantiation m, SZArrayStackValue sourceArray, PrimitiveStackValue sourceArrayIndex,
          SZArrayStackValue destinationArray, PrimitiveStackValue destinationArrayIndex, PrimitiveStackValue length)
        {
          return ArrayCopy(hooks, sourceArray, (int)sourceArrayIndex.Value, destinationArray,
            (int)destinationArrayIndex.Value, (int)length.Value);
        }

        /// <summary>
        /// Validates nulls and bounds, returning an interpreter exception value on failure, then
        /// copies length elements. It returns null, which is the void result.
        /// </summary>
        public static IInterpreterStackValue ArrayCopy(MethodHooks hooks,
          IInterpreterStackValue sourceArray, int sourceStartIndex, IInterpreterStackValue destArray, int destStartIndex, int length)
        {
          if (sourceArray is NullStackValue)
          {
            return IInterpreterStackValueEx.CreateInterpreterThrownException(new ArgumentNullException("sourceArray"),
              hooks.Interpreter.KnownTypesProvider);
          }
          if (destArray is NullStackValue)
          {
            return IInterpreterStackValueEx.CreateInterpreterThrownException(new ArgumentNullException("destinationArray"),
              hooks.Interpreter.KnownTypesProvider);
          }
          var sourceArrayStackValue = (SZArrayStackValue)sourceArray;
          var destinationArrayStackValue = (SZArrayStackValue)destArray;


          // Casting to uint also rejects negative sums, which become very large values. For
          // example, start 3 with length 4 on a 5-element array gives 7 > 5 and fails.
          if ((uint)(sourceStartIndex + length) > sourceArrayStackValue.Length)
          {
            return IInterpreterStackValueEx.CreateInterpreterThrownException(
              new ArgumentException("Destination array was not long enough. " +
                                    $"Check the destination index, length, and the array's lower bounds. (Parameter 'sourceArray')"),
              hooks.Interpreter.KnownTypesProvider);
          }
          if ((uint)(destStartIndex + length) > destinationArrayStackValue.Length)
          {
            return IInterpreterStackValueEx.CreateInterpreterThrownException(
              new ArgumentException("Destination array was not long enough. " +
                                      $"Check the destination index, length, and the array's lower bounds. (Parameter 'destinationArray')"),
              hooks.Interpreter.KnownTypesProvider);
          }

          IInterpreterStackValue[] sourceElements;

          // Real arrays are read in one bulk request through the interpreter context. Other arrays
          // are read element by element.
          if (sourceArrayStackValue is RealSZArrayBase realSz)
          {
            sourceElements = hooks.myInterpreterContext.GetSZArrayElements(realSz, sourceStartIndex, length, hooks.Interpreter.myLifetime);
          }
          else
          {
            // All source elements are read before any write, so overlapping ranges within the same
            // array copy the original values. For example, copying [0..3) to [1..4) does not smear
            // element 0 forward.
            sourceElements = new IInterpreterStackValue[length];
            // Let's read the data
            for (var i = 0; i < length; i++)
            {
              ILCodeInterpreterUtils.CheckLifetimeInLoop(i, hooks.Interpreter.myLifetime);
              var val = sourceArrayStackValue.GetElementValue(sourceStartIndex + i);
              sourceElements[i] = val;
            }
          }

          // Time to write now
          for (var i = 0; i < length; i++)
          {
            ILCodeInterpreterUtils.CheckLifetimeInLoop(i, hooks.Interpreter.myLifetime);
            var val = sourceElements[i];
            destinationArrayStackValue.SetElementValue(destStartIndex + i, val);
          }

          return null;
        }

        /// <summary>
        /// Overwrites length elements from index with a fresh default value of the element type.
        /// Bounds are left to SetElementValue, and the null return is the void result.
        /// </summary>
        public static IInterpreterStackValue ArrayClear__Array_index_length(MethodInstantiation m,
          SZArrayStackValue sourceArray, PrimitiveStackValue index, PrimitiveStackValue length)
        {
          var sourceStartIndex = (int)index.Value;
          var len = (int)length.Value;

          for (var i = 0; i < len; i++)
          {
            sourceArray.SetElementValue(sourceStartIndex + i, sourceArray.ElementType.CreateDefaultValue());
          }

          return null;
        }
      }

      #endregion
    }
  }
}
