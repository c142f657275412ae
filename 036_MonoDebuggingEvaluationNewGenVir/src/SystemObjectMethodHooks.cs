/*
 * Implements object.GetType for interpreted values by wrapping the value's own metadata type in a
 * type object whose runtime class is System.RuntimeType.
 */
using JetBrains.Diagnostics;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
  public partial class ILCodeInterpreter
  {
    private partial class MethodHooks
    {
      public class SystemObjectMethodHooks
      {
        public static TypeObjectStackValue Object_GetType(MethodInstantiation m, IInterpreterStackValue value)
        {
          // System.RuntimeType is looked up in the assembly that declares the hooked method's
          // substituted return type. NotNull throws if that assembly is unknown or lacks the type.
          var typeAssembly =
              ((IMetadataClassType) m.MethodSpecification.Method.ReturnValue.Type.SubstituteGenericArguments(m)).Type
              .Assembly
              ?.GetTypeFromQualifiedName("System.RuntimeType",
                false)
            .NotNull("Can't get System.RuntimeType");
          return new TypeObjectStackValue(value.Type, typeAssembly);
        }
      }
    }
  }
}
