/*
 * Record that attaches a frame's instruction pointer as a stack frame extension.
 */
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Win32.CallStacks.Native
{
  public record CorMixedModeStackFrameExtension(ulong InstructionPointer) : IStackFrameExtension;
}
