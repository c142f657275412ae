// Stand-in for the vendor platform's metadata reader: a method body read from the PE image, its
// IL decoded into instructions.
using JetBrains.Metadata.Access;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using JetBrains.Metadata.IL;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  /// <summary>
  /// Decodes IL into instructions (start offset, opcode, operand), looking opcodes up in a table
  /// built once from OpCodes' fields; exception regions keep only offsets and lengths.
  /// </summary>
  public sealed class MethodBody : IMethodBody
  {
    private static readonly Dictionary<short, OpCode> ourOpCodes = typeof(OpCodes)
      .GetFields(BindingFlags.Public | BindingFlags.Static)
      .Select(field => (OpCode)field.GetValue(null))
      .ToDictionary(code => code.Value);

    internal MethodBody(MetadataAssembly assembly, MethodBodyBlock block, IMetadataType[] locals)
    {
      LocalVariables = locals;
      InitLocals = block.LocalVariablesInitialized;
      Instructions = Decode(assembly.Reader, block.GetILReader());
      ExceptionHandlers = block.ExceptionRegions
        .Select(region => (IMethodBodyExceptionHandler)new ExceptionHandler(region))
        .ToList();
    }

    public IReadOnlyList<Instruction> Instructions { get; }
    public IMetadataType[] LocalVariables { get; }
    public bool InitLocals { get; }
    public IReadOnlyList<IMethodBodyExceptionHandler> ExceptionHandlers { get; }

    /// <summary>The instructions of IL code read without its module's metadata: a string's operand is its token.</summary>
    public static unsafe IReadOnlyList<Instruction> DecodeInstructions(byte[] il)
    {
      fixed (byte* bytes = il)
        return Decode(null, new BlobReader(bytes, il.Length));
    }

    private static IReadOnlyList<Instruction> Decode(MetadataReader metadata, BlobReader il)
    {
      var instructions = new List<Instruction>();
      while (il.RemainingBytes > 0)
      {
        var offset = il.Offset;
        short value = il.ReadByte();
        // A 0xFE prefix joins the next byte, e.g. 0xFE 0x01 gives 0xFE01 (ceq), a negative short
        // as OpCode.Value holds it.
        if (value == 0xFE)
          value = unchecked((short)(0xFE00 | il.ReadByte()));
        if (!ourOpCodes.TryGetValue(value, out var code))
          throw new BadImageFormatException($"Unknown IL opcode 0x{value:X} at offset {offset}");
        instructions.Add(new Instruction(offset, code, ReadOperand(metadata, ref il, code.OperandType)));
      }

      return instructions;
    }

    private static object ReadOperand(MetadataReader metadata, ref BlobReader il, OperandType type)
    {
      switch (type)
      {
        case OperandType.InlineNone:
          return null;
        case OperandType.ShortInlineBrTarget:
        {
          var delta = il.ReadSByte();
          // Targets are absolute: delta counts from the operand's end, e.g. br.s at 10 with delta
          // 5 gives 17.
          return il.Offset + delta;
        }
        case OperandType.InlineBrTarget:
        {
          var delta = il.ReadInt32();
          return il.Offset + delta;
        }
        case OperandType.ShortInlineI:
          return (int)il.ReadSByte();
        case OperandType.ShortInlineVar:
          return (int)il.ReadByte();
        case OperandType.InlineVar:
          return (int)il.ReadUInt16();
        case OperandType.InlineI:
          return il.ReadInt32();
        case OperandType.InlineI8:
          return il.ReadInt64();
        case OperandType.ShortInlineR:
          return il.ReadSingle();
        case OperandType.InlineR:
          return il.ReadDouble();
        case OperandType.InlineString:
        {
          var token = il.ReadInt32();
          return metadata == null ? new MetadataToken((uint)token) : metadata.GetUserString(MetadataTokens.UserStringHandle(token & 0x00FFFFFF));
        }
        case OperandType.InlineSwitch:
        {
          var count = il.ReadInt32();
          var deltas = new int[count];
          for (var i = 0; i < count; i++)
            deltas[i] = il.ReadInt32();
          var end = il.Offset;
          return deltas.Select(delta => end + delta).ToArray();
        }
        default:
          return new MetadataToken(il.ReadUInt32());
      }
    }

    private sealed class ExceptionHandler : IMethodBodyExceptionHandler
    {
      public ExceptionHandler(ExceptionRegion region)
      {
        TryOffset = region.TryOffset;
        TryLength = region.TryLength;
        HandlerOffset = region.HandlerOffset;
        HandlerLength = region.HandlerLength;
      }

      public int TryOffset { get; }
      public int TryLength { get; }
      public int HandlerOffset { get; }
      public int HandlerLength { get; }
    }
  }
}
