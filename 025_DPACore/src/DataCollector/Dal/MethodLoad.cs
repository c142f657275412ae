/*
 * Reads a method-load record from a stream section: ids, metadata token, code size and start
 * address, then three UTF-16 strings, all in this fixed order.
 */
namespace DPA.Core.DataCollector.Dal
{
  using ChunkedRingBufferStreamingSection;

  public class MethodLoad
  {
    /// <summary>
    /// Fields must be read in exactly this sequence, because each read advances the reader past the
    /// previous field.
    /// </summary>
    public MethodLoad(IStreamSection reader)
    {
      Id = reader.ReadUInt64();
      ModuleId = reader.ReadUInt64();
      Token = reader.ReadUInt32();
      Size = reader.ReadUInt32();
      StartAddress = reader.ReadUInt64();
      NamespaceAndType = reader.ReadUtf16String();
      Name = reader.ReadUtf16String();
      Signature = reader.ReadUtf16String();
    }

    public ulong Id { get; }
    public ulong ModuleId { get; }
    public uint Token { get; }
    public uint Size { get; }
    public ulong StartAddress { get; }
    public string NamespaceAndType { get; }
    public string Name { get; }
    public string Signature { get; }
  }
}
