/*
 * Unwraps a by-reference struct: the hook dereferences the address of the struct receiver, then
 * returns the address held in its Ptr field as the reference's value.
 */
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
  public partial class ILCodeInterpreter
  {
    private partial class MethodHooks
    {
      public class ByReferenceMethodHooks
      {
        public static AddressStackValue ByReference_Value(MethodInstantiation m, AddressStackValue byRefObjectStackValue)
        {
          return ((ByRefObjectStackValue) byRefObjectStackValue.DereferenceThisOfStruct(m)).Ptr;
        }
      }
    }
  }
}
