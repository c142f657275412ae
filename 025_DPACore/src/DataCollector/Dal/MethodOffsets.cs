/*
 * Reads a method's IL-to-native offset map from a stream section, where a count precedes two
 * equal-length arrays.
 */
namespace DPA.Core.DataCollector.Dal
{
  using ChunkedRingBufferStreamingSection;

  public class MethodOffsets
  {
    public MethodOffsets(IStreamSection reader)
    {
      MethodId = reader.ReadUInt64();

      var offsetsCount = reader.ReadUInt32();

      IlOffsets = new int[offsetsCount];
      NativeOffsets = new int[offsetsCount];

      // All IL offsets come first, then all native offsets, so IlOffsets[i] and NativeOffsets[i]
      // describe the same mapping entry.
      for (var i = 0; i < offsetsCount; ++i)
      {
        IlOffsets[i] = (int) reader.ReadUInt32();
      }

      for (var i = 0; i < offsetsCount; ++i)
      {
        NativeOffsets[i] = (int) reader.ReadUInt32();
      }
    }

    public ulong MethodId { get; }
    public int[] IlOffsets { get; }
    public int[] NativeOffsets { get; }
  }
}
