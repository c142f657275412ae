/*
 * Decodes one method-load record from a stream section into an immutable object, and copies it on
 * demand.
 */
using DPA.Core.DataCollector.ChunkedRingBufferStreamingSection;
using JetBrains.Util;

namespace DPA.Core.DataCollector.Dal.Clr;

public class MethodLoad : ICloneable<MethodLoad>
{
  /// <summary>
  /// Fields are read in a fixed order: id, module id, token, size and start address, then three
  /// length-prefixed UTF-8 strings for namespace and type, name and signature. Reading any out of
  /// order would misread every later field.
  /// </summary>
  public MethodLoad(IStreamSection reader)
  {
    Id               = reader.ReadUInt64();
    ModuleId         = reader.ReadUInt64();
    Token            = reader.ReadUInt32();
    Size             = reader.ReadUInt32();
    StartAddress     = reader.ReadUInt64();
    NamespaceAndType = reader.ReadUtf8String();
    Name             = reader.ReadUtf8String();
    Signature        = reader.ReadUtf8String();
  }

  private MethodLoad(ulong id, ulong moduleId, uint token, uint size, ulong startAddress, string namespaceAndType, string name, string signature)
  {
    Id               = id;
    ModuleId         = moduleId;
    Token            = token;
    Size             = size;
    StartAddress     = startAddress;
    NamespaceAndType = namespaceAndType;
    Name             = name;
    Signature        = signature;
  }

  public ulong  Id               { get; }
  public ulong  ModuleId         { get; }
  public uint   Token            { get; }
  public uint   Size             { get; }
  public ulong  StartAddress     { get; }
  public string NamespaceAndType { get; }
  public string Name             { get; }
  public string Signature        { get; }

  /// <summary>
  /// The copy holds the same values and shares the immutable strings.
  /// </summary>
  public MethodLoad Clone()
  {
    return new MethodLoad(Id, ModuleId, Token, Size, StartAddress, NamespaceAndType, Name, Signature);
  }

  object ICloneable.Clone()
  {
    return Clone();
  }
}
