/*
 * Reads the instruction, stack and frame pointers and the trap flag from a raw x64 context buffer
 * at fixed offsets, in the machine's byte order.
 */
using System;
using JetBrains.Annotations;

namespace Mono.Debugging.Win32.ThreadContexts
{
  /// <summary>An x64 thread's CONTEXT record: the registers at their offsets in it.</summary>
  public sealed class Amd64ThreadContext : IThreadContext
  {
    public const int Size = 1232;
    private const int EFlagsOffset = 0x44, RspOffset = 0x98, RbpOffset = 0xA0, RipOffset = 0xF8;
    private const uint TrapFlag = 0x100;

    private readonly byte[] myBytes;

    public Amd64ThreadContext([NotNull] byte[] bytes) => myBytes = bytes;

    public ulong GetIp() => BitConverter.ToUInt64(myBytes, RipOffset);

    public ulong GetSp() => BitConverter.ToUInt64(myBytes, RspOffset);

    public ulong GetFp() => BitConverter.ToUInt64(myBytes, RbpOffset);

    public bool GetSingleStep() => (BitConverter.ToUInt32(myBytes, EFlagsOffset) & TrapFlag) != 0;

    /// <summary>
    /// Returns the same array given to the constructor, so changes to it change this context.
    /// </summary>
    public byte[] GetBytes() => myBytes;
  }
}
