using JetBrains.Metadata.IL;
using JetBrains.Metadata.Reader.API;
namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
    /// <summary>
    /// Extension checks that tell whether an instruction's offset falls inside a handler's try
    /// block or handler block.
    /// </summary>
    public static class ExceptionHandlerEx
    {
        /// <summary>
        /// The start is included and the end is not. Example: offset 10, length 5 covers 10 to 14.
        /// </summary>
        public static bool HandlerBlockCoversInstruction(this IMethodBodyExceptionHandler handler, Instruction instruction)
        {
            return handler.HandlerOffset <= instruction.Offset && instruction.Offset < handler.HandlerOffset + handler.HandlerLength;
        }

        public static bool TryBlockCoversInstruction(this IMethodBodyExceptionHandler handler, Instruction instruction)
        {
            return handler.TryOffset <= instruction.Offset && instruction.Offset < handler.TryOffset + handler.TryLength;
        }
    }
}
