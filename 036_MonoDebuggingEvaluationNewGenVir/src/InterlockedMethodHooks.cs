/*
 * Routes Interlocked.Exchange and Interlocked.CompareExchange to a single CompareExchange helper.
 * The helper receives the method instantiation, the target address, the new value and a comparand.
 */
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
  public partial class ILCodeInterpreter
  {
    private partial class MethodHooks
    {
      public partial class InterlockedMethodHooks
      {
        public static IInterpreterStackValue Interlocked_Exchange(MethodInstantiation m,
          AddressStackValue location,
          IInterpreterStackValue value)
        {
          // Exchange has no comparand, so it passes null in that position, whereas CompareExchange
          // forwards the caller's comparand.
          return CompareExchange(m, location, value, null);
        }

        public static IInterpreterStackValue Interlocked_CompareExchange(
          MethodInstantiation m,
          AddressStackValue location,
          IInterpreterStackValue value,
          IInterpreterStackValue comparand)
        {
          return CompareExchange(m, location, value, comparand);
        }
      }
    }
  }
}
