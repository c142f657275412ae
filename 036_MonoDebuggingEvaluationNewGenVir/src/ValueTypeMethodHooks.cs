/*
 * Implements ValueType.Equals(object) for a boxed receiver by unboxing both operands and comparing
 * their contents with IsEquals, returning a stack value typed as the method's bool result.
 */
using System;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using JetBrains.Util;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
  public partial class ILCodeInterpreter
  {
    private partial class MethodHooks
    {
      public class ValueTypeMethodHooks
      {
        public static PrimitiveStackValue ValueType_Equals__Object(MethodInstantiation m,
          IInterpreterStackValue stackValue1, IInterpreterStackValue stackValue2)
        {
          var returnType = m.MethodSpecification.Method.ReturnValue.Type
            .SubstituteGenericArguments(m);
          Assertion.Assert(returnType.IsBool(), "returnType.IsBool()");
          // The receiver must be a boxed ObjectStackValue; otherwise the assertion fails before
          // any comparison.
          Assertion.Assert((stackValue1 as ObjectStackValue)?.IsBoxed == true,
            "stackValue1 is ObjectStackValue { IsBoxed: true }");
          // Any argument that is not a boxed ObjectStackValue yields false without unboxing, so
          // only two boxed values are compared.
          var result = (stackValue2 as ObjectStackValue)?.IsBoxed == true &&
                       ((ObjectStackValue) stackValue1).UnBox(null).IsEquals(((ObjectStackValue) stackValue2).UnBox(null));
          return new PrimitiveStackValue(result, returnType);
        }
      }

    }
  }
}
