/*
 * Replaces System.Enum internals with work done on debuggee metadata: reading a boxed enum as raw
 * unsigned 64-bit bits, building the runtime's EnumInfo object, and reporting an enum's underlying
 * element type. Enum_ToUInt64 and Enum_GetEnumInfo share ToUInt64Bits, so a value stored in a
 * ulong Values array has the same bits as a direct conversion. Each result is wrapped in a stack
 * value typed by the hooked method's declared return type.
 */
using System;
using System.Linq;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using JetBrains.Util;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;
using Mono.Debugging.MetadataLite;
using Mono.Debugging.MetadataLite.JetMetadataLite;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
  public partial class ILCodeInterpreter
  {
    private partial class MethodHooks
    {
      public class EnumMethodHooks
      {
        /// <summary>
        /// A conversion failure is not thrown out of the hook; it is returned as an interpreter
        /// exception value built from the caught exception.
        /// </summary>
        public static IInterpreterStackValue Enum_ToUInt64(MethodHooks hooks, MethodInstantiation mi,
          ObjectStackValue boxedEnum)
        {
          var value = ((PrimitiveStackValue) boxedEnum.UnBox(null)).Value;
          ulong result;
          try
          {
            // Signed values keep their bits, so an enum member equal to -1 becomes ulong.MaxValue.
            result = ToUInt64Bits(value);
          }
          catch (Exception ex)
          {
            return IInterpreterStackValueEx.CreateInterpreterThrownException(ex, hooks.Interpreter.KnownTypesProvider, false);
          }

          return new PrimitiveStackValue(result, mi.MethodSpecification.Method.ReturnValue.Type);
        }

        /// <summary>
        /// Signed integers pass through long and are reinterpreted without overflow checks, e.g.
        /// (short)-2 becomes 0xFFFFFFFFFFFFFFFE. Every other type goes through Convert.ToUInt64.
        /// </summary>
        private static ulong ToUInt64Bits(object value) =>
          value is sbyte or short or int or long
            ? unchecked((ulong) Convert.ToInt64(value))
            : Convert.ToUInt64(value);

        /// <summary>
        /// Builds an EnumInfo object for the given enum type from metadata alone. It reads the
        /// enum's members, fills the Values array and, if requested, the Names array in the order
        /// GetEnumElements returns them, then sets the flags field and, when the type declares it,
        /// the sequential field.
        /// </summary>
        public static ObjectStackValue Enum_GetEnumInfo__RuntimeType__Bool(MethodInstantiation mi,
          TypeObjectStackValue type,
          PrimitiveStackValue getNames)
        {
          var enumInfoType = (IMetadataClassType) mi.MethodSpecification.Method.ReturnValue.Type;
          Assertion.Assert(
            enumInfoType.FullName is "System.Enum+EnumInfo" or "System.Enum+EnumInfo`1[TStorage]",
            "enumInfoType.FullName is \"System.Enum+EnumInfo\" or \"System.Enum+EnumInfo`1[TStorage]\"");
          var substitutedEnumInfoType =
            enumInfoType.SubstituteGenericArguments(mi);
          // The boolean argument is held as an int-valued primitive, so it is cast before the
          // conversion.
          var withEnumNames = ValueTypeEx.ToBool((int) getNames.Value);
          // HasFlagsAttribute, Values and Names are required: the dictionary indexer throws
          // KeyNotFoundException if one is missing, while ValuesAreSequentialFromZero is looked up
          // optionally.
          var fieldSpecificationsByName = substitutedEnumInfoType.Type.GetFields()
            .ToDictionary(x => x.Name);
          var hasFlagsAttributeFieldSpecification =
            new FieldSpecification(fieldSpecificationsByName["HasFlagsAttribute"], substitutedEnumInfoType);
          var valuesFieldSpecification =
            new FieldSpecification(fieldSpecificationsByName["Values"], substitutedEnumInfoType);
          var namesFieldSpecification =
            new FieldSpecification(fieldSpecificationsByName["Names"], substitutedEnumInfoType);
          var valuesAreSequentialFromZeroFieldSpecification = fieldSpecificationsByName
                                                                .TryGetValue("ValuesAreSequentialFromZero",
                                                                  out var valuesAreSequentialFromZeroFieldSpecificaion)
                                                                  ? new FieldSpecification(
                                                                    valuesAreSequentialFromZeroFieldSpecificaion,
                                                                    substitutedEnumInfoType)
                                                                  : null;
          var valuesArrayType =
            ((IMetadataArrayType) valuesFieldSpecification.Field.Type.SubstituteGenericArguments(
              substitutedEnumInfoType)).ElementType;
          var namesArrayType =
            ((IMetadataArrayType) namesFieldSpecification.Field.Type.SubstituteGenericArguments(
              substitutedEnumInfoType)).ElementType;
          var enumTypeOriginal = (IMetadataClassType) type.MetadataTypeValue;
          var firstIsFlagsAttribute =
            enumTypeOriginal.Type.HasCustomAttribute(typeof(FlagsAttribute).FullName);
          var enumElements = enumTypeOriginal.ToLite().GetEnumElements();

          // Both arrays are sized to the member count. When names are not requested, the Names
          // array is still allocated, but its slots stay unset.
          var namesArrayInterpreterStackValue =
            new SZArrayStackValue(namesArrayType, (uint) enumElements.Count);
          var valuesArrayInterpreterStackValue =
            new SZArrayStackValue(valuesArrayType, (uint) enumElements.Count);

          // Maps the Values element type to a CLR primitive Type; NotNull throws if no primitive
          // mapping exists.
          var valuesType = valuesArrayType.ToElementType().ToPrimitiveType();
          var tStorageType =
            valuesType.NotNull($"Not expected TStorage type : {valuesArrayType}");
          var areSequential = true;
          for (var i = 0; i < enumElements.Count; i++)
          {
            var val = enumElements[i].Item2;
            // The flag stays false once any member differs from its index. For example, values
            // 0,1,2 keep it true, while 0,2 clears it at i = 1. The decimal comparison works
            // across every integral width and sign.
            if (areSequential && Convert.ToDecimal(val) != i)
              areSequential = false;
            if (withEnumNames)
              namesArrayInterpreterStackValue.SetElementValue(i,
                new StringStackValue(enumElements[i].Item1, namesArrayType));
            // ulong storage uses ToUInt64Bits, so a negative signed value keeps its bit pattern
            // instead of making Convert.ChangeType throw OverflowException.
            valuesArrayInterpreterStackValue.SetElementValue(i,
              new PrimitiveStackValue(
                tStorageType == typeof(ulong) ? ToUInt64Bits(val) : Convert.ChangeType(val, tStorageType),
                valuesArrayType));
          }

          var returningObjectStackValue =
            new ObjectStackValue(substitutedEnumInfoType, false);
          returningObjectStackValue.SetField(hasFlagsAttributeFieldSpecification,
            new PrimitiveStackValue(firstIsFlagsAttribute, hasFlagsAttributeFieldSpecification.Field.Type));
          returningObjectStackValue.SetField(valuesFieldSpecification, valuesArrayInterpreterStackValue);
          returningObjectStackValue.SetField(namesFieldSpecification, namesArrayInterpreterStackValue);
          if (valuesAreSequentialFromZeroFieldSpecification != null)
            returningObjectStackValue.SetField(valuesAreSequentialFromZeroFieldSpecification,
              new PrimitiveStackValue(areSequential,
                valuesAreSequentialFromZeroFieldSpecification.Field.Type));

          return returningObjectStackValue;
        }

        /// <summary>
        /// Returns the element type code of the enum's underlying type as a byte; for example, an
        /// int-backed enum gives ElementType.I4. A non-enum value throws ArgumentException directly
        /// from the hook.
        /// </summary>
        public static IInterpreterStackValue SystemEnum__InternalGetCorElementType(MethodInstantiation method,
          IInterpreterStackValue value)
        {
          var valueType = value.Type;
          if (!valueType.IsEnum())
            throw new ArgumentException("Only enum is expected here");

          var returnType = method.MethodSpecification.Method.ReturnValue.Type;
          return new PrimitiveStackValue(
            (byte) valueType.GetUnderlyingEnumType().ToElementType(),
            returnType);
        }
      }
    }
  }
}
