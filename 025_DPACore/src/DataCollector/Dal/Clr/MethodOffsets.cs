/*
 * Pairs IL offsets with native offsets for one method. The pairs come either from a stream record
 * keyed by MethodId or from caller arrays keyed by ManagedMethodIndex.
 */
using DPA.Core.DataCollector.ChunkedRingBufferStreamingSection;
using JetBrains.Util;

namespace DPA.Core.DataCollector.Dal.Clr;

public readonly struct MethodOffsets : ICloneable<MethodOffsets>
{
  public MethodOffsets(IStreamSection reader)
  {
    MethodId = reader.ReadUInt64();
    // One count sizes both arrays, so the two always have equal length; a count of 0 yields two
    // empty arrays.
    var bodyDataLength = reader.ReadUInt32();
    IlOffsets = new int[bodyDataLength];
    NativeOffsets = new int[bodyDataLength];
    // The record stores every IL offset first, then every native offset, so entry i of each array
    // forms a pair.
    for (int i = 0; i < bodyDataLength; i++)
    {
      IlOffsets[i] = (int)reader.ReadUInt32();
    }
    for (int i = 0; i < bodyDataLength; i++)
    {
      NativeOffsets[i] = (int)reader.ReadUInt32();
    }
  }

  /// <summary>
  /// This constructor keeps the caller's arrays as given, and MethodId stays 0.
  /// </summary>
  public MethodOffsets(int managedMethodIndex, int[] ilOffsets, int[] nativeOffsets)
  {
    ManagedMethodIndex = managedMethodIndex;
    IlOffsets = ilOffsets;
    NativeOffsets = nativeOffsets;
  }

  private MethodOffsets(ulong methodId, int[] ilOffsets, int[] nativeOffsets)
  {
    MethodId = methodId;
    IlOffsets = ilOffsets;
    NativeOffsets = nativeOffsets;
  }

  public ulong MethodId { get; }
  /// <summary>The method's index among the session's managed methods.</summary>
  public int ManagedMethodIndex { get; init; }
  public int[] IlOffsets { get; }
  public int[] NativeOffsets { get; }

  /// <summary>
  /// Both arrays are copied, so later changes to the copy's arrays do not reach this instance.
  /// </summary>
  public MethodOffsets Clone()
  {
    var ilCopy = new int[IlOffsets.Length];
    Array.Copy(IlOffsets, ilCopy, IlOffsets.Length);

    var nativeCopy = new int[NativeOffsets.Length];
    Array.Copy(NativeOffsets, nativeCopy, NativeOffsets.Length);

    return new MethodOffsets(MethodId, ilCopy, nativeCopy);
  }

  object ICloneable.Clone()
  {
    return Clone();
  }
}
